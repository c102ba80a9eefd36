/*
 * Uses the item's BackgroundImage as the CSS background of the whole card, with a single overlay
 * div as its media. CardBase draws the title and buttons over both.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace BriveRen.Shared.Components.Cards
{
    /// <summary>
    /// A card over the item's BackgroundImage.
    /// </summary>
    public class CardBackgroundImage : CardBase
    {
        protected override string CardClass => "card-image card-fullscreen text-white";

        protected override string? CardStyle => $"background-image: url({item.BackgroundImage})";

        protected override void BuildMedia(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<div class=\"card-overlay card-bg\"></div>");
        }
    }
}
