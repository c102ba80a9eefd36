/*
 * Renders the item editor and item list components with bunit. They use a real ItemApiService
 * whose HttpClient goes to FakeApi and whose notifications go to the recording Notifications
 * double. The constructor seeds the two categories and item 3 that the editor loads. Tests drive
 * the form through its inputs and buttons, then check the request bodies sent, the navigation
 * history and the notifications.
 */
using System.Net;
using System.Text.Json;
using BriveRen.Shared.Components.Editors;
using BriveRen.Shared.Models;
using BriveRen.Shared.Services;
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace BriveRen.Tests
{
    public class EditorTests : PageTest
    {
        public EditorTests()
        {
            // A factory lets the NavigationManager be resolved from the bunit container when the
            // service is first requested.
            Services.AddSingleton<IItemApiService>(sp => new ItemApiService(new HttpClient(Api), sp.GetRequiredService<NavigationManager>(), Notifications));
            Api.Answers["GET /api/categories"] = new[] { new Category { CategoryId = 1, CategoryName = "Prayer" }, new Category { CategoryId = 2, CategoryName = "Psalms" } };
            Api.Answers["GET /api/items/3"] = new Item { ItemId = 3, Title = "Evening calm", Categories = [new Category { CategoryId = 1, CategoryName = "Prayer" }] };
        }

        private IRenderedComponent<ItemEdit> Edit(int id)
        {
            var cut = Render<ItemEdit>(p => p.Add(c => c.Id, id));
            // The item loads asynchronously. Waiting for the title input makes sure it has arrived
            // before the test reads or changes the form.
            cut.WaitForElement("input.form-control");
            return cut;
        }

        [Fact]
        public void The_editor_saves_the_routes_item_with_its_toggled_categories_and_returns_to_the_list()
        {
            var cut = Edit(3);
            Assert.Equal("Evening calm", cut.Find("input.form-control").GetAttribute("value"));
            // Item 3 holds only category 1, so only the first of the two checkboxes starts
            // checked.
            Assert.Equal([true, false], cut.FindAll("input[type=checkbox]").Select(c => c.HasAttribute("checked")));

            cut.Find("input.form-control").Change("Evening calm, edited");
            // Checking the second box twice must still add category 2 once, and unchecking the
            // first removes category 1. The saved item therefore carries only category 2.
            cut.FindAll("input[type=checkbox]")[1].Change(true);
            cut.FindAll("input[type=checkbox]")[1].Change(true);
            cut.FindAll("input[type=checkbox]")[0].Change(false);
            Api.Answers["PUT /api/items/3"] = HttpStatusCode.OK;
            cut.Find("form").Submit();

            cut.WaitForAssertion(() => Assert.Equal("http://localhost/list", Navigation.Uri));
            // Deserialized with the Preserve options so any $id/$ref metadata in the body
            // resolves.
            var sent = JsonSerializer.Deserialize<Item>(Api.Last("PUT /api/items/3").Body, Preserve)!;
            Assert.Equal("Evening calm, edited", sent.Title);
            Assert.Equal([2], sent.Categories!.Select(c => c.CategoryId));
            // Exactly one notification follows the successful PUT, and it carries the edited
            // title.
            Assert.Equal("Evening calm, edited", Assert.Single(Notifications.Sent).Title);
        }

        [Fact]
        public void Cancel_returns_to_the_list_and_Delete_deletes_only_when_confirmed()
        {
            // bunit's navigation manager records each navigation in History, which lets the test
            // count visits.
            var history = ((BunitNavigationManager)Navigation).History;
            var cut = Edit(3);
            void Press(string text) => cut.FindAll("button").First(b => b.TextContent == text).Click();

            Press("Cancel");
            Assert.Equal("http://localhost/list", Navigation.Uri);

            // Loose interop lets this setup answer every confirm call; here it answers false.
            JSInterop.Setup<bool>("confirm", _ => true).SetResult(false);
            Press("Delete");
            // A refused confirm sends nothing and navigates nowhere, so History still holds only
            // the Cancel visit.
            Assert.Single(history);

            // The newer setup answers true for the next confirm.
            JSInterop.Setup<bool>("confirm", _ => true).SetResult(true);
            Api.Answers["DELETE /api/items/3"] = HttpStatusCode.OK;
            Press("Delete");

            // The delete and the navigation back happen asynchronously, so the test waits for the
            // second history entry.
            cut.WaitForAssertion(() => Assert.Equal(2, history.Count));
            Assert.Equal("list", history.First().Uri.TrimStart('/'));
            // Only one DELETE reached the API, so the refused attempt sent none.
            Assert.Single(Api.Sent, s => s.Request.Method == HttpMethod.Delete);
        }

        [Fact]
        public void The_list_links_each_item_to_its_editor()
        {
            Api.Answers["GET /api/items"] = new[] { new Item { ItemId = 3, Title = "Evening calm" } };

            var cut = Render<ItemList>();

            // Each item links to /Editors/Items/{ItemId}. The list loads after the first render,
            // hence the wait.
            cut.WaitForAssertion(() => Assert.Equal("/Editors/Items/3", cut.Find("li a").GetAttribute("href")));
            Assert.Equal("Evening calm", cut.Find("li a").TextContent);
        }
    }
}
