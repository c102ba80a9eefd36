// Stand-in for the Blazor.Bootstrap component library: a Bootstrap alert that its close button hides.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BlazorBootstrap
{
    public class Alert : ComponentBase
    {
        [Parameter] public AlertColor Color { get; set; }
        [Parameter] public string? Class { get; set; }
        [Parameter] public bool Dismissable { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }

        private bool closed;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (closed)
                return;
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", $"alert alert-{Color.ToString().ToLowerInvariant()}{(Dismissable ? " alert-dismissible" : "")} {Class}".TrimEnd());
            builder.AddAttribute(2, "role", "alert");
            builder.AddContent(3, ChildContent);
            if (Dismissable)
            {
                builder.OpenElement(4, "button");
                builder.AddAttribute(5, "type", "button");
                builder.AddAttribute(6, "class", "btn-close");
                builder.AddAttribute(7, "aria-label", "Close");
                // Closing here only sets a flag, so the next render draws nothing. The library's
                // Alert also raises OnClose and OnClosed, which this stub does not have.
                builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => closed = true));
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
