/*
 * Draws a full-screen feed card straight into a RenderTreeBuilder, with fixed sequence numbers
 * instead of Razor markup. The outer div takes its class and style from the subclass and holds a
 * region that BuildMedia fills. Then comes the text block: title, teaser, feedback buttons when
 * signed in, the "Les videre" button and the link. When HasMore holds, a Bootstrap offcanvas
 * follows as a sibling of the card, and the button reaches it only through the shared id
 * offcanvas-{ItemId}. Clicks are passed up through the two callbacks, and the card keeps no state
 * of its own.
 */
using BriveRen.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BriveRen.Shared.Components.Cards
{
    /// <summary>
    /// A full-screen feed card: the media that each card kind puts behind or above the text, then
    /// the title, teaser, like and favourite buttons for a signed-in user, "Les videre" with its
    /// offcanvas when the item has Text or a Thumbnail, and the item's link.
    /// </summary>
    public abstract class CardBase : ComponentBase
    {
        /// <summary>
        /// Must be supplied before the first render, since every render reads it. Its ItemId builds
        /// both the card and the offcanvas ids, so two cards for one item on a page would share
        /// ids.
        /// </summary>
        [Parameter]
        public CardItem item { get; set; } = default!;

        /// <summary>
        /// The API's base URL, put before the item's Thumbnail in the offcanvas.
        /// </summary>
        [Parameter]
        public string BaseUrl { get; set; } = "";

        [Parameter]
        public bool IsLoggedIn { get; set; }

        /// <summary>
        /// Invoked with no argument, so the parent must already know which card was clicked and
        /// must update IsFavourite itself. The star icon changes only when item comes back with the
        /// new value.
        /// </summary>
        [Parameter]
        public EventCallback OnFavouriteClicked { get; set; }

        /// <summary>
        /// Works like OnFavouriteClicked, but for IsLiked and the thumbs-up icon.
        /// </summary>
        [Parameter]
        public EventCallback OnLikeClicked { get; set; }

        /// <summary>
        /// Class list of the outer div, which wraps both the media region and the text block.
        /// </summary>
        protected abstract string CardClass { get; }

        /// <summary>
        /// A null value makes Blazor leave the style attribute out entirely, so only subclasses
        /// that override this get one.
        /// </summary>
        protected virtual string? CardStyle => null;

        /// <summary>
        /// Renders the card's media inside a region of its own, so it numbers from 0.
        /// </summary>
        protected abstract void BuildMedia(RenderTreeBuilder builder);

        /// <summary>
        /// A Thumbnail alone is enough; the offcanvas then shows just the title and the image. Both
        /// the button and the offcanvas test this, so they always appear together.
        /// </summary>
        private bool HasMore => Extensions.HasValue(item.Text) || Extensions.HasValue(item.Thumbnail);

        /// <summary>
        /// Sequence numbers are tied to source positions, not to the order things run. Blazor diffs
        /// by them, so a skipped branch leaves a gap instead of shifting later numbers. Any new
        /// element must take a number not used elsewhere in this method.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", CardClass);
            builder.AddAttribute(2, "style", CardStyle);
            builder.AddAttribute(3, "id", $"card-{item.ItemId}");
            builder.OpenRegion(4);
            BuildMedia(builder);
            builder.CloseRegion();
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "card-fullscreen-content");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "align-bottom pb-5");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "feed-text p-2 pb-5 text-center");
            builder.OpenElement(11, "h1");
            builder.AddAttribute(12, "class", "fw-bold fs-1");
            builder.AddContent(13, item.Title);
            builder.CloseElement();
            builder.OpenElement(14, "p");
            builder.AddAttribute(15, "class", "fs-5 pt-3 mb-3");
            // The cast to MarkupString renders the teaser's HTML as markup instead of escaped
            // text, and a null Teaser becomes an empty paragraph.
            builder.AddContent(16, (MarkupString)(item.Teaser ?? ""));
            builder.CloseElement();
            if (IsLoggedIn)
            {
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "mb-3");
                // IsLiked is nullable, so == true treats null like false and shows the outline
                // icon until the parent sets it to true.
                AddFeedbackButton(builder, 19, "Like", item.IsLiked == true ? "bi-hand-thumbs-up-fill" : "bi-hand-thumbs-up", OnLikeClicked);
                AddFeedbackButton(builder, 20, "Favourite", item.IsFavourite == true ? "bi-star-fill" : "bi-star", OnFavouriteClicked);
                builder.CloseElement();
            }
            if (HasMore)
            {
                // The markup is a fixed string, so ItemId is formatted into it directly. For item
                // 7 it targets #offcanvas-7, which must match the id given to the offcanvas
                // further down.
                builder.AddMarkupContent(21, $"<button class=\"btn btn-light btn-lg fw-bold\" type=\"button\" data-bs-toggle=\"offcanvas\" data-bs-target=\"#offcanvas-{item.ItemId}\" aria-controls=\"offcanvas-{item.ItemId}\">Les videre</button>");
            }
            // This checks for whitespace rather than using HasValue, so a LinkUrl of only spaces
            // renders no link. A null LinkText still renders the button, with no text.
            if (!string.IsNullOrWhiteSpace(item.LinkUrl))
            {
                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "mt-5 mb-5");
                builder.OpenElement(24, "a");
                builder.AddAttribute(25, "href", item.LinkUrl);
                builder.AddAttribute(26, "class", "btn btn-light btn-lg fw-bold");
                builder.AddContent(27, item.LinkText);
                builder.CloseElement();
                builder.CloseElement();
            }
            // These four closes end, in order, the feed-text, align-bottom, content and outer card
            // divs. The offcanvas below is therefore a sibling of the card, not a child.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            if (HasMore)
            {
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "offcanvas offcanvas-top text-white");
                builder.AddAttribute(30, "tabindex", "-1");
                builder.AddAttribute(31, "id", $"offcanvas-{item.ItemId}");
                builder.AddAttribute(32, "style", "height:100vh");
                // Because Bootstrap matches data-bs-dismiss on ancestors of the clicked element, a
                // click anywhere in the full-height panel closes it, not only a click on the close
                // button.
                builder.AddAttribute(33, "data-bs-dismiss", "offcanvas");
                builder.AddMarkupContent(34, "<div class=\"offcanvas-header mt-2 container\"><button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"offcanvas\" aria-label=\"Close\"></button></div>");
                builder.OpenElement(35, "div");
                builder.AddAttribute(36, "class", "offcanvas-body fw-bold container text-white");
                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "class", "card card-primary");
                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "card-body");
                builder.OpenElement(41, "h2");
                builder.AddAttribute(42, "class", "card-title mb-3");
                builder.AddContent(43, item.Title);
                builder.CloseElement();
                if (Extensions.HasValue(item.Thumbnail))
                {
                    builder.OpenElement(44, "figure");
                    builder.AddAttribute(45, "class", "offcanvas-image");
                    builder.OpenElement(46, "img");
                    // The base URL and thumbnail are joined by plain concatenation, so the
                    // separator must come from one of them: "api/" + "img/a.jpg" gives
                    // "api/img/a.jpg", but "api" + "img/a.jpg" gives "apiimg/a.jpg".
                    builder.AddAttribute(47, "src", BaseUrl + item.Thumbnail);
                    builder.AddAttribute(48, "class", "img-fluid");
                    builder.AddAttribute(49, "alt", item.Title);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                // Text is rendered as raw markup like the teaser, and it comes after the image.
                builder.AddContent(50, (MarkupString)(item.Text ?? ""));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Each button gets its own region at the given sequence, so both calls can reuse the inner
        /// numbers 0 to 5 without Blazor confusing the two buttons when it diffs.
        /// </summary>
        private void AddFeedbackButton(RenderTreeBuilder builder, int sequence, string title, string icon, EventCallback onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", "btn btn-link text-white fs-2");
            builder.AddAttribute(3, "title", title);
            // Passing the EventCallback itself as onclick runs the parent's handler and re-renders
            // the parent. That re-render is what brings back the updated item and icon.
            builder.AddAttribute(4, "onclick", onClick);
            builder.AddMarkupContent(5, $"<i class=\"bi {icon}\"></i>");
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
