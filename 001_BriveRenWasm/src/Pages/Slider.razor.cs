/*
 * Drives a three-slide carousel page. NextSlide and PrevSlide move the single active flag between
 * entries of slides, and FirstSlide and LastSlide are recomputed on each move so the markup can
 * tell which end has been reached. Complete navigates to the root page.
 */
using BlazorBootstrap;
using Blazored.LocalStorage;
using BriveRen.Shared.Models;
using BriveRen.Wasm.Layout;
using BriveRen.Wasm.Utils;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using System.Net.Http.Json;

namespace BriveRen.Wasm.Pages
{
    public partial class Slider : ComponentBase
    {
        [Inject] ILocalStorageService _localStorage { get; set; } = default!;
        [Inject] HttpClient httpClient { get; set; } = default!;
        [Inject] IConfiguration Configuration { get; set; } = default!;
        [Inject] NavigationManager NavManager { get; set; } = default!;
        public bool FirstSlide =true; 
        public bool LastSlide; 
        /// <summary>
        /// Exactly one slide must start with IsActive true, because both move methods look up the
        /// active index and write through it.
        /// </summary>
        private List<CarouselSlide> slides = new()
        {
            new CarouselSlide { Content = "Slide 1", IsActive = true },
            new CarouselSlide { Content = "Slide 2", IsActive = false },
            new CarouselSlide { Content = "Slide 3", IsActive = false }
        };

        private void NextSlide()
        {
            var activeIndex = slides.FindIndex(s => s.IsActive);
            slides[activeIndex].IsActive = false;

            // Example: with active index 1 of three, (1+1)%3 gives 2, and LastSlide becomes true
            // because 2+1 equals the count.
            var nextIndex = (activeIndex + 1) % slides.Count;
            slides[nextIndex].IsActive = true;
            FirstSlide = false;
            LastSlide = nextIndex + 1 == slides.Count;
        }

        private void PrevSlide()
        {
            var activeIndex = slides.FindIndex(s => s.IsActive);
            slides[activeIndex].IsActive = false;

            // Example: active index 2 gives previousIndex 1, so FirstSlide stays false; active
            // index 1 gives 0, which sets FirstSlide.
            var previousIndex = (activeIndex - 1) % slides.Count;
            slides[previousIndex].IsActive = true;
            LastSlide = false;
            FirstSlide = previousIndex == 0;
        }

        private void Complete()
        {
            NavManager.NavigateTo("/");
        }

        private class CarouselSlide
        {
            public string Content { get; set; }
            public bool IsActive { get; set; }
        }
    }
}
