/*
 * Puts the item's BackgroundVideo behind the card's text as a muted, looping, inline video that
 * plays by itself. It is followed by the same overlay div that the image card uses, and CardBase
 * wraps all of it in its media region.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace BriveRen.Shared.Components.Cards
{
    /// <summary>
    /// A card over the item's BackgroundVideo, muted and looping behind the text.
    /// </summary>
    public class CardBackgroundVideo : CardBase
    {
        protected override string CardClass => "card-video card-fullscreen video-container text-white";

        protected override void BuildMedia(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "video");
            // A bool attribute of true renders as the bare attribute name. Browsers commonly allow
            // autoplay only for muted video, so muted is what lets autoplay start.
            builder.AddAttribute(1, "muted", true);
            builder.AddAttribute(2, "loop", true);
            builder.AddAttribute(3, "playsinline", true);
            builder.AddAttribute(4, "autoplay", true);
            builder.AddAttribute(5, "src", item.BackgroundVideo);
            builder.CloseElement();
            builder.AddMarkupContent(6, "<div class=\"card-overlay card-bg\"></div>");
        }
    }
}
