/*
 * A page routed at /list that loads every item once through IItemApiService and renders each title
 * as a link to /Editors/Items/{ItemId}. Until the call returns, items is null and only the loading
 * note shows. Blazor renders again when OnInitializedAsync completes, which fills the list.
 */
using BriveRen.Shared.Models;
using BriveRen.Shared.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BriveRen.Shared.Components.Editors
{
    /// <summary>
    /// The items, each title a link to its editor; ItemEdit returns here after Save, Delete and
    /// Cancel.
    /// </summary>
    [Route("/list")]
    public class ItemList : ComponentBase
    {
        [Inject]
        private IItemApiService _api { get; set; } = default!;

        private List<Item>? items;

        protected override async Task OnInitializedAsync()
        {
            items = await _api.GetItemsAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h2>Items</h2>");
            // Null means not loaded yet. An empty list is not null, so it renders an empty ul.
            if (items == null)
            {
                builder.AddMarkupContent(1, "<p>Loading...</p>");
                return;
            }

            builder.OpenElement(2, "ul");
            // Every pass reuses sequences 3 to 6 with no @key, so Blazor matches list entries by
            // their position.
            foreach (Item item in items)
            {
                builder.OpenElement(3, "li");
                builder.OpenElement(4, "a");
                builder.AddAttribute(5, "href", $"/Editors/Items/{item.ItemId}");
                builder.AddContent(6, item.Title);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
