/*
 * Shows the signed-in user's favourite cards and lets them like or unfavourite each one. On
 * initialization it runs the token helper, checks login state, and redirects to /profile if the
 * user is not logged in; otherwise it reads the API base URL and fetches the favourites list.
 * Rendering shows a loading message, an empty message, or one card per item, with the card type
 * chosen from the item's video fields. Card callbacks flip a flag on the shared CardItem, post the
 * whole item to the feedbacks endpoint, and undo the flip when the response status is not a
 * success.
 */
using Blazored.LocalStorage;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Microsoft.Extensions.Configuration;

using BriveRen.Shared.Models;

using System.Net.Http.Json;
using BriveRen.Shared.Components.Cards;
using BriveRen.Wasm.Layout;
using BriveRen.Wasm.Utils;

namespace BriveRen.Wasm.Pages;

[Layout(typeof(SnapLayout))]
[Route("/favourites")]
public class Favourites : ComponentBase
{
    [Inject]
    private NavigationManager NavManager { get; set; }
    [Inject]
    private ILocalStorageService _localStorage { get; set; }
    [Inject]
    private HttpClient httpClient { get; set; }
    [Inject]
    private IConfiguration Configuration { get; set; }
    
    /// <summary>
    /// Stays null until the fetch in OnInitializedAsync assigns it, and rendering treats null as
    /// still loading; a JSON body of null also leaves it null.
    /// </summary>
    private ListContent? listContent;
    /// <summary>
    /// Filled once during initialization and reused for the list request, every feedback post and
    /// every card's parameters.
    /// </summary>
    public string BaseUrl = "";
    public bool IsLoggedIn = false;
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", ((Microsoft.AspNetCore.Components.RenderFragment)((title) => {
            title.AddContent(2, "Feed");
        })));
        builder.CloseComponent();
        // The first render can run before the awaited calls in OnInitializedAsync finish, so this
        // branch covers that gap.
        if (listContent == null)
        {
            builder.AddMarkupContent(3, "<p style=\"text-align:center\" class=\"mt-4\"><h2>Loading...</h2></p>");
            return;
        }
        // A null Data list and an empty one both show the same message.
        if (listContent.Data == null || listContent.Data.Count == 0)
        {
            builder.AddMarkupContent(4, "<p style=\"text-align:center\" class=\"mt-4\"><h2>No favourites yet...</h2></p>");
            return;
        }
        if (listContent.Data != null)
        {
            builder.AddMarkupContent(5, "<div>Here are some html content...</div>");
            // Each item gets exactly one card, and ShortVideo takes priority: an item with
            // ShortVideo "" and BackgroundVideo "a.mp4" falls through to CardBackgroundVideo, and
            // one with both empty gets CardBackgroundImage.
            foreach (CardItem item in listContent.Data)
            {
                if (string.IsNullOrEmpty(item.ShortVideo))
                {
                    if (string.IsNullOrEmpty(item.BackgroundVideo))
                    {
                        builder.OpenComponent<CardBackgroundImage>(18);
                        builder.AddComponentParameter(19, "item", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<CardItem>(item));
                        builder.AddComponentParameter(20, "BaseUrl", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(BaseUrl));
                        builder.AddComponentParameter(21, "IsLoggedIn", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsLoggedIn));
                        // Each foreach iteration has its own item variable, so each card's lambdas
                        // act on that card's item. Because the callback is created with this
                        // component as receiver, Blazor re-renders the page once the handler's
                        // synchronous part returns, which shows the local flip before the post
                        // completes.
                        builder.AddComponentParameter(22, "OnFavouriteClicked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, () => FavouriteThis(item))));
                        builder.AddComponentParameter(23, "OnLikeClicked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, () => LikeThis(item))));
                        builder.CloseComponent();
                    }
                    else
                    {
                        builder.OpenComponent<CardBackgroundVideo>(12);
                        builder.AddComponentParameter(13, "item", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<CardItem>(item));
                        builder.AddComponentParameter(14, "BaseUrl", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(BaseUrl));
                        builder.AddComponentParameter(15, "IsLoggedIn", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsLoggedIn));
                        builder.AddComponentParameter(16, "OnFavouriteClicked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, () => FavouriteThis(item))));
                        builder.AddComponentParameter(17, "OnLikeClicked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, () => LikeThis(item))));
                        builder.CloseComponent();
                    }
                }
                else
                {
                    builder.OpenComponent<CardForegroundVideo>(6);
                    builder.AddComponentParameter(7, "item", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<CardItem>(item));
                    builder.AddComponentParameter(8, "BaseUrl", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(BaseUrl));
                    builder.AddComponentParameter(9, "IsLoggedIn", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsLoggedIn));
                    builder.AddComponentParameter(10, "OnFavouriteClicked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, () => FavouriteThis(item))));
                    builder.AddComponentParameter(11, "OnLikeClicked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, () => LikeThis(item))));
                    builder.CloseComponent();
                }
            }
        }
    }


    /// <summary>
    /// The steps run in a fixed order: token helper, login check, possible redirect, base URL, then
    /// the fetch that needs the URL.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await httpClient.AddToken(_localStorage);

        IsLoggedIn = await Security.IsLoggedIn(_localStorage);
        if(!IsLoggedIn)
        {
            // forceLoad triggers a full page load. The return leaves listContent null, so the page
            // keeps showing Loading until navigation happens.
            NavManager.NavigateTo("/profile", true);
            return;
        }
        // A missing key gives an empty base, which makes the request path "/api/app/favourites".
        BaseUrl = Configuration["APIBaseUrl"] ?? string.Empty;
        // GetFromJsonAsync throws on a non-success status, leaving listContent null.
        listContent = await httpClient.GetFromJsonAsync<ListContent>(BaseUrl + "/api/app/favourites");
    }
    /// <summary>
    /// This is async void, so an exception thrown by the request is not observed by the caller. The
    /// local flag flips before the post, and a rejected post flips it back.
    /// </summary>
    public async void LikeThis(CardItem cardItem)
    {
        if (cardItem is null) return;
        // A null IsLiked counts as false, so null becomes true. If the post then fails, the
        // rollback sets it to false, not back to null.
        if (cardItem.IsLiked.GetValueOrDefault()) cardItem.IsLiked = false;
        else cardItem.IsLiked = true;
        // The rollback runs after an await, once the callback's own re-render has already
        // happened, so StateHasChanged is needed to show the restored flag.
        if (!await UpdateFeedback(cardItem)) { cardItem.IsLiked = !cardItem.IsLiked; StateHasChanged(); }
    }
    public async void FavouriteThis(CardItem cardItem)
    {
        if (cardItem is null) return;
        if (cardItem.IsFavourite.GetValueOrDefault()) cardItem.IsFavourite = false;
        else cardItem.IsFavourite = true;
        // A successful unfavourite does not remove the card, because listContent is not fetched
        // again.
        if (!await UpdateFeedback(cardItem)) { cardItem.IsFavourite = !cardItem.IsFavourite; StateHasChanged(); }
    }
    /// <summary>
    /// Posts the full CardItem, so the server receives the like and favourite flags together, and
    /// runs the token helper again before each post. It returns false only for a non-success
    /// status; exceptions thrown by the request propagate out of this method instead.
    /// </summary>
    private async Task<bool> UpdateFeedback(CardItem cardItem)
    {
        await httpClient.AddToken(_localStorage);
        var response = await httpClient.PostAsJsonAsync($"{BaseUrl}/api/app/feedbacks", cardItem);
        return response.IsSuccessStatusCode;
    }

}
