/*
 * Renders the main card feed at three routes for both anonymous and signed-in users.
 * Initialization runs the token helper, reads the API base URL, records whether the user is logged
 * in, and fetches the teaser list without redirecting anyone. Each item becomes one card whose
 * type depends on which video fields are set. Like and favourite callbacks flip a flag on the
 * shared item, post it to the feedbacks endpoint, and undo the flip on a non-success status.
 * ShareThis sets the shared flag and posts the item without checking the result.
 */
using Blazored.LocalStorage;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;

using BriveRen.Shared.Models;

using System.Net.Http.Json;
using BriveRen.Shared.Components.Cards;
using BriveRen.Wasm.Layout;
using BriveRen.Wasm.Utils;

namespace BriveRen.Wasm.Pages
{
    [Layout(typeof(SnapLayout))]
    [Route("/")]
    [Route("/feed")]
    [Route("/home")]
    public class Home : ComponentBase
    {
        [Inject]
        private ILocalStorageService _localStorage { get; set; }
        [Inject]
        private HttpClient httpClient { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }
        
        /// <summary>
        /// Null until the teaser fetch completes; rendering shows Loading while it is null.
        /// </summary>
        private ListContent? listContent;
        public string BaseUrl = "";
        /// <summary>
        /// Defaults to false and is set during initialization. It is only passed on to the cards
        /// and does not decide whether the feed loads.
        /// </summary>
        public bool IsLoggedIn;
        
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", ((Microsoft.AspNetCore.Components.RenderFragment)((title) => {
            title.AddContent(2, "Feed");
            })));
            builder.CloseComponent();
            if (listContent == null)
            {
            builder.AddMarkupContent(3, "<p style=\"text-align:center\" class=\"mt-4\"><h2>Loading...</h2></p>");
            return;
            }

            // When Data is null or empty, the page shows only the title, with no message.
            if (listContent.Data != null)
            {
                foreach (CardItem item in listContent.Data)
                {
                    // The checks run in order, so ShortVideo wins over BackgroundVideo. An item
                    // with an empty ShortVideo and BackgroundVideo "b.mp4" gets
                    // CardBackgroundVideo, and one with both empty gets CardBackgroundImage.
                    if (!string.IsNullOrEmpty(item.ShortVideo))
                    {
                        builder.OpenComponent<CardForegroundVideo>(4);
                        builder.AddComponentParameter(5, "item", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<CardItem>(item));
                        builder.AddComponentParameter(6, "BaseUrl", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(BaseUrl));
                        builder.AddComponentParameter(7, "IsLoggedIn", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsLoggedIn));
                        // Each foreach iteration captures its own item. Because this component is
                        // the receiver, it re-renders after the handler's synchronous part, so the
                        // optimistic flip appears immediately.
                        builder.AddComponentParameter(8, "OnFavouriteClicked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, () => FavouriteThis(item))));
                        builder.AddComponentParameter(9, "OnLikeClicked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, () => LikeThis(item))));
                        builder.CloseComponent();
                    }
                    else if (!string.IsNullOrEmpty(item.BackgroundVideo))
                    {
                        builder.OpenComponent<CardBackgroundVideo>(10);
                        builder.AddComponentParameter(11, "item", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<CardItem>(item));
                        builder.AddComponentParameter(12, "BaseUrl", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(BaseUrl));
                        builder.AddComponentParameter(13, "IsLoggedIn", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsLoggedIn));
                        builder.AddComponentParameter(14, "OnFavouriteClicked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, () => FavouriteThis(item))));
                        builder.AddComponentParameter(15, "OnLikeClicked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, () => LikeThis(item))));
                        builder.CloseComponent();
                    }
                    else
                    {
                        builder.OpenComponent<CardBackgroundImage>(16);
                        builder.AddComponentParameter(17, "item", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<CardItem>(item));
                        builder.AddComponentParameter(18, "BaseUrl", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(BaseUrl));
                        builder.AddComponentParameter(19, "IsLoggedIn", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsLoggedIn));
                        builder.AddComponentParameter(20, "OnFavouriteClicked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, () => FavouriteThis(item))));
                        builder.AddComponentParameter(21, "OnLikeClicked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, () => LikeThis(item))));
                        builder.CloseComponent();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the favourites page, a user who is not logged in still reaches the teaser
        /// request, with IsLoggedIn left false.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await httpClient.AddToken(_localStorage);
            BaseUrl = Configuration["APIBaseUrl"] ?? string.Empty;
            IsLoggedIn = await Security.IsLoggedIn(_localStorage);
            // A missing APIBaseUrl gives the path "/api/app/teasers". A non-success status makes
            // GetFromJsonAsync throw, and listContent stays null.
            listContent = await httpClient.GetFromJsonAsync<ListContent>(BaseUrl + "/api/app/teasers");
        }
        /// <summary>
        /// This is async void, so a failing request is not observed. The flag flips locally before
        /// the post and flips back if the server rejects it.
        /// </summary>
        public async void LikeThis(CardItem cardItem)
        {
            if (cardItem is null) return;
            // A null IsLiked counts as false, so null becomes true; a failed post then rolls it
            // back to false.
            if (cardItem.IsLiked.GetValueOrDefault()) cardItem.IsLiked = false;
            else cardItem.IsLiked = true;
            // StateHasChanged is needed because the rollback happens after the await, outside the
            // callback's re-render.
            if (!await UpdateFeedback(cardItem)) { cardItem.IsLiked = !cardItem.IsLiked; StateHasChanged(); }
        }
        public async void FavouriteThis(CardItem cardItem)
        {
            if (cardItem is null) return;
            if (cardItem.IsFavourite.GetValueOrDefault()) cardItem.IsFavourite = false;
            else cardItem.IsFavourite = true;
            // Same toggle and rollback as LikeThis, applied to IsFavourite. A null flag becomes
            // true, and becomes false again after a failed post.
            if (!await UpdateFeedback(cardItem)) { cardItem.IsFavourite = !cardItem.IsFavourite; StateHasChanged(); }
        }
        /// <summary>
        /// The flag only moves one way: IsShared is set to true and is never cleared. The post's
        /// result is ignored, so the flag stays true even when the server rejects it.
        /// </summary>
        public async void ShareThis(CardItem cardItem)
        {
            if (cardItem is null) return;
            cardItem.IsShared = true;
            await UpdateFeedback(cardItem);
        }
        /// <summary>
        /// Sends the full item, including every current flag, and runs the token helper again
        /// before each post. A non-success status returns false, while exceptions from the request
        /// propagate.
        /// </summary>
        private async Task<bool> UpdateFeedback(CardItem cardItem)
        {
            await httpClient.AddToken(_localStorage);
            var response = await httpClient.PostAsJsonAsync($"{BaseUrl}/api/app/feedbacks", cardItem);
            return response.IsSuccessStatusCode;
        }

    }
}
