/*
 * Renders a hand-built Blazor edit form for one item and sends the user's changes back through the
 * item API service. The category list is fetched once at initialization and the item is fetched
 * whenever parameters are set; until the item arrives only a loading message is drawn. Text inputs
 * and category checkboxes change CurrentItem in place, so Save sends that same object to
 * UpdateItemAsync. Save, a confirmed Delete and Cancel each navigate to "/list".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using BriveRen.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using BriveRen.Shared.Services;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace BriveRen.Shared.Components.Editors
{
    [Route("/Editors/Items/{Id:int}")] // Route for editing, expects an ID
    public class ItemEdit : ComponentBase // Inherits from ComponentBase directly
    {
        [Parameter]
        public int Id { get; set; } // Will be populated by Blazor routing

        /// <summary>
        /// Stays null until GetItemByIdAsync returns. Only BuildRenderTree checks it for null, so
        /// the form code and the event handlers assume it is already loaded.
        /// </summary>
        private Item? CurrentItem;

        [Inject]
        private IJSRuntime _jsruntime { get; set; }

        [Inject]
        private NavigationManager _manager { get; set; }

        [Inject]
        private IItemApiService _api { get; set; }

        /// <summary>
        /// Loaded once and reused for every Id. It supplies one checkbox per category.
        /// </summary>
        private List<Category> allCategories;
        protected override async Task OnInitializedAsync()
        {
            // This is the important part. It calls our service and awaits the response.
            allCategories = await _api.GetCategoriesAsync();
        }

        protected override async Task OnParametersSetAsync()
        {
            // This runs after OnInitializedAsync completes and again on every parameter change, so
            // a new Id loads that item into CurrentItem and drops unsaved edits.
            CurrentItem = await _api.GetItemByIdAsync(Id);
            await base.OnParametersSetAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h2>Edit Todo Item</h2>");
            // This early return is what keeps BuildFormContent from dereferencing a null
            // CurrentItem.
            if (CurrentItem == null)
            {
                builder.AddMarkupContent(1, "<p>Loading...</p>");
                return;
            }

            // Sequence numbers are fixed constants tied to each source position, so the renderer
            // can match frames between renders. Sequence 1 is used only by the loading branch.
            builder.OpenComponent<EditForm>(2);
            builder.AddAttribute(3, "Model", CurrentItem);
            builder.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            builder.AddAttribute(5, "FormName", "ItemEdit");
            // The lambda ignores its EditContext and hands back the BuildFormContent method group,
            // which converts to a RenderFragment.
            builder.AddAttribute(6, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            // The validator applies CurrentItem's data annotations, and OnValidSubmit fires only
            // when they pass.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenComponent<ValidationSummary>(1);
            builder.CloseComponent();

            // Each field gets the current value, a setter called on ValueChanged, and an
            // expression that tells validation which property it is. All three must point at the
            // same property.
            AddTextField(builder, 2, "Title", "text", CurrentItem.Title, value => CurrentItem.Title = value, () => CurrentItem.Title);
            AddTextField(builder, 3, "Text", "text", CurrentItem.Text, value => CurrentItem.Text = value, () => CurrentItem.Text);
            AddTextField(builder, 4, "Teaser", "state", CurrentItem.Teaser, value => CurrentItem.Teaser = value, () => CurrentItem.Teaser);

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "mb-3");
            builder.AddMarkupContent(7, "<h3>Categories</h3>");
            builder.OpenElement(8, "div");
            // Every iteration reuses sequences 9 to 20, which is the usual pattern for unkeyed
            // loops in a render tree.
            foreach (Category category in allCategories)
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "form-check");
                builder.OpenElement(11, "input");
                builder.AddAttribute(12, "type", "checkbox");
                builder.AddAttribute(13, "class", "form-check-input");
                builder.AddAttribute(14, "id", category.CategoryId);
                // The foreach variable is fresh on each iteration, so each closure toggles its own
                // category.
                builder.AddAttribute(15, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => ToggleCategory(e, category)));
                // Categories are matched by CategoryId rather than by reference, because the
                // item's categories and allCategories come from separate API calls.
                builder.AddAttribute(16, "checked", CurrentItem.Categories?.Any(i => i.CategoryId == category.CategoryId));
                builder.CloseElement();
                builder.OpenElement(17, "label");
                builder.AddAttribute(18, "class", "form-check-label");
                builder.AddAttribute(19, "for", category.CategoryId);
                builder.AddContent(20, category.CategoryName);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            // This submit button sits inside the EditForm, so it triggers validation and then
            // HandleValidSubmit. Delete and Cancel use type "button" so they do not submit.
            builder.AddMarkupContent(21, "<button type=\"submit\" class=\"btn btn-primary\">Save</button>\n");
            builder.OpenElement(22, "button");
            builder.AddAttribute(23, "type", "button");
            builder.AddAttribute(24, "class", "btn btn-danger");
            builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteAsync));
            builder.AddContent(26, "Delete");
            builder.CloseElement();
            builder.AddMarkupContent(27, "\n");
            builder.OpenElement(28, "button");
            builder.AddAttribute(29, "type", "button");
            builder.AddAttribute(30, "class", "btn btn-secondary");
            builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddContent(32, "Cancel");
            builder.CloseElement();
        }

        /// <summary>
        /// OpenRegion gives the helper its own sequence space, so its numbers 0 to 8 never collide
        /// with the caller's. The caller's sequence argument tells the calls apart.
        /// </summary>
        private void AddTextField(RenderTreeBuilder builder, int sequence, string label, string labelFor, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mb-3");
            builder.AddMarkupContent(2, $"<label for=\"{labelFor}\" class=\"form-label\">{label}</label>\n");
            builder.OpenComponent<InputText>(3);
            builder.AddAttribute(4, "id", "text");
            builder.AddAttribute(5, "class", "form-control");
            builder.AddAttribute(6, "Value", value);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.AddAttribute(8, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }


        /// <summary>
        /// Navigation happens only after the update is awaited, so an exception from the update
        /// leaves the user on this page.
        /// </summary>
        private async Task HandleValidSubmit()
        {
            // The CurrentItem object is already populated by the form.
            await _api.UpdateItemAsync(CurrentItem);

            _manager.NavigateTo("/list", false);
        }

        /// <summary>
        /// Leaves without calling the API, so changes held on CurrentItem are not sent.
        /// </summary>
        void Cancel()
        {
            _manager.NavigateTo("/list", false);
        }

        async Task DeleteAsync()
        {
            // Calls the browser's window.confirm through JS interop. Answering no skips the delete
            // and stays on the page.
            if (await _jsruntime.InvokeAsync<bool>("confirm", "Are you sure you want to delete this item?"))
            {
                await _api.DeleteItemAsync(CurrentItem.ItemId);
                _manager.NavigateTo("/list", false);
            }
        }

        /// <summary>
        /// The checkbox change event carries the new checked state as a bool. Checking a box adds
        /// the category only when no entry with that id exists, so repeated events never duplicate
        /// it. Unchecking looks the entry up by id because the stored instance may differ from the
        /// one in allCategories. For example, unchecking category 3 removes the item's own object
        /// whose CategoryId is 3.
        /// </summary>
        private void ToggleCategory(ChangeEventArgs e, Category category)
        {
            if ((bool)e.Value)
            {
                if (!CurrentItem.Categories.Any(c => c.CategoryId == category.CategoryId))
                {
                    CurrentItem.Categories.Add(category);
                }
            }
            else 
            {
                if (CurrentItem.Categories.Any(c => c.CategoryId == category.CategoryId))
                {
                    Category? toRemove = CurrentItem.Categories.First(c => c.CategoryId == category.CategoryId);
                    if (toRemove != null)
                    {
                        CurrentItem.Categories.Remove(toRemove);
                    }
                    
                }
            }
        }
    }
}
