/*
 * Backs the /discover page: on load it reads login state from local storage and the API base URL
 * from configuration, and Search later uses that URL to fetch matching content as JSON.
 */
using Blazored.LocalStorage;
using BriveRen.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using System.ComponentModel.DataAnnotations;
using System.Net.Http.Json;

namespace BriveRen.Wasm.Pages
{
    [Route("/discover")]
    public partial class Discover
    {
        public bool IsLoggedIn { get; set; }

        public string? BaseUrl = "";

        private ListContent? teaserItems;

        [StringLength(10, ErrorMessage = "Id is too long.")]
        public string? SearchString { get; set; }

        [Inject]
        private ILocalStorageService _localStorage { get; set; } = default!;

        [Inject]
        private HttpClient httpClient { get; set; } = default!;

        [Inject]
        private IConfiguration Configuration { get; set; } = default!;


        protected override async Task OnInitializedAsync()
        {
            IsLoggedIn = await BriveRen.Wasm.Utils.Security.IsLoggedIn(_localStorage);
            // A missing setting becomes an empty string, so the search URL is then only the path.
            BaseUrl = Configuration["APIBaseUrl"] ?? string.Empty;
        }

        private async Task Search()
        {
            // Queries shorter than three characters do nothing, leaving earlier results in place.
            if (!string.IsNullOrEmpty(SearchString) && SearchString.Length > 2)
            {
                await Extensions.AddToken(httpClient, _localStorage);
                IsLoggedIn = await BriveRen.Wasm.Utils.Security.IsLoggedIn(_localStorage);
                // Escaping keeps spaces or ampersands in the query from breaking the query string.
                teaserItems = await httpClient.GetFromJsonAsync<ListContent>(BaseUrl + "/api/app/search?q=" + Uri.EscapeDataString(SearchString));
            }
        }
    }
}
