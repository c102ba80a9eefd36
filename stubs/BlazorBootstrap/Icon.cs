// Stand-in for the Blazor.Bootstrap component library: a bootstrap-icons glyph.
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorBootstrap
{
    public class Icon : ComponentBase
    {
        [Parameter] public IconName Name { get; set; }
        [Parameter] public IconColor Color { get; set; }
        [Parameter] public string? Class { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var name = Regex.Replace(Name.ToString(), "(?<=.)([A-Z])", "-$1").ToLowerInvariant();
            var color = Color == IconColor.None ? "" : " text-" + Color.ToString().ToLowerInvariant();
            builder.OpenElement(0, "i");
            builder.AddAttribute(1, "class", $"bi bi-{name}{color} {Class}".TrimEnd());
            builder.CloseElement();
        }
    }
}
