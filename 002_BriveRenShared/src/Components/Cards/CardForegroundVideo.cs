using Microsoft.AspNetCore.Components.Rendering;

namespace BriveRen.Shared.Components.Cards
{
    /// <summary>
    /// A card that plays the item's ShortVideo in the foreground, with its controls, above the
    /// text.
    /// </summary>
    public class CardForegroundVideo : CardBase
    {
        protected override string CardClass => "card-video card-fullscreen bg-black text-white";

        protected override void BuildMedia(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "video");
            builder.AddAttribute(1, "class", "card-foreground-video");
            builder.AddAttribute(2, "controls", true);
            builder.AddAttribute(3, "muted", true);
            builder.AddAttribute(4, "loop", true);
            builder.AddAttribute(5, "playsinline", true);
            builder.AddAttribute(6, "autoplay", true);
            builder.AddAttribute(7, "src", item.ShortVideo);
            builder.CloseElement();
        }
    }
}
