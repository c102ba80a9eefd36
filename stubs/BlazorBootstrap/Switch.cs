// Stand-in for the Blazor.Bootstrap component library: a Bootstrap form switch bound to a bool.
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorBootstrap
{
    public class Switch : ComponentBase
    {
        [Parameter] public string? Label { get; set; }
        [Parameter] public bool Value { get; set; }
        [Parameter] public EventCallback<bool> ValueChanged { get; set; }
        [Parameter] public Expression<Func<bool>>? ValueExpression { get; set; }

        private readonly string id = "switch-" + Guid.NewGuid().ToString("N");

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "form-check form-switch");
            builder.OpenElement(2, "input");
            builder.AddAttribute(3, "class", "form-check-input");
            builder.AddAttribute(4, "type", "checkbox");
            builder.AddAttribute(5, "role", "switch");
            builder.AddAttribute(6, "id", id);
            builder.AddAttribute(7, "checked", Value);
            builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => ValueChanged.InvokeAsync((bool)e.Value!)));
            builder.CloseElement();
            builder.OpenElement(9, "label");
            builder.AddAttribute(10, "class", "form-check-label");
            builder.AddAttribute(11, "for", id);
            builder.AddContent(12, Label);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
