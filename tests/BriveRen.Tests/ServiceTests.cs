/*
 * Exercises ItemApiService, the JWT header handler, the token helpers and NotificationService
 * directly rather than through pages. Item calls run against FakeApi with a fixed
 * NavigationManager. The notification test starts a real SignalR host on a free loopback port,
 * with a hub that echoes every SendNotification back to all clients as ItemChanged.
 */
using System.Net;
using System.Text.Json;
using BriveRen.Shared.Models;
using BriveRen.Shared.Services;
using BriveRen.Wasm.Utils;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;

namespace BriveRen.Tests
{
    public class ServiceTests : PageTest
    {
        /// <summary>
        /// Each call builds a fresh service on the shared FakeApi and Notifications, with a fixed
        /// base address instead of bunit's navigation.
        /// </summary>
        private ItemApiService Items() => new(new HttpClient(Api), new FixedNavigation("http://localhost/"), Notifications);

        [Fact]
        public async Task Items_and_categories_travel_over_http_and_create_and_update_notify()
        {
            var prayer = new Category { CategoryId = 1, CategoryName = "Prayer" };
            // Pre-serialized with Preserve, so the shared category goes out once with $id and then
            // as $ref. The assertion below checks that the service resolves it back to one
            // instance.
            Api.Answers["GET /api/items"] = JsonSerializer.SerializeToElement(new[] { new Item { ItemId = 3, Categories = [prayer] }, new Item { ItemId = 4, Categories = [prayer] } }, Preserve);
            Api.Answers["POST /api/items"] = new Item { ItemId = 9, Title = "New" };
            Api.Answers["PUT /api/items/9"] = HttpStatusCode.OK;
            Api.Answers["GET /api/categories/1"] = prayer;
            Api.Answers["PUT /api/categories/1"] = HttpStatusCode.OK;
            var service = Items();

            var items = await service.GetItemsAsync();
            var created = await service.CreateItemAsync(new Item { Title = "New" });
            await service.UpdateItemAsync(created!);
            var category = await service.GetCategoryByIdAsync(1);
            await service.UpdateCategoryAsync(category!);

            Assert.Same(items[0].Categories!.Single(), items[1].Categories!.Single());
            // Both create and update notify, each with item 9.
            Assert.Equal([9, 9], Notifications.Sent.Select(i => i.ItemId));
            Assert.Equal("Prayer", category!.CategoryName);
            // Method and path of every request, in call order.
            Assert.Equal(["GET /api/items", "POST /api/items", "PUT /api/items/9", "GET /api/categories/1", "PUT /api/categories/1"],
                Api.Sent.Select(s => $"{s.Request.Method} {s.Request.RequestUri!.AbsolutePath}"));
        }

        [Fact]
        public async Task A_refused_write_throws_and_notifies_no_one()
        {
            Api.Answers["PUT /api/items/3"] = HttpStatusCode.Unauthorized;

            // A 401 surfaces as HttpRequestException, and the notification that follows a
            // successful write is skipped.
            await Assert.ThrowsAsync<HttpRequestException>(() => Items().UpdateItemAsync(new Item { ItemId = 3 }));

            Assert.Empty(Notifications.Sent);
        }

        [Fact]
        public async Task The_token_goes_on_requests_from_local_storage_unless_one_is_set()
        {
            SignIn();
            // The handler wraps FakeApi, so each request from this client passes through it before
            // being recorded.
            var client = new HttpClient(new JwtTokenHeaderHandler(Storage) { InnerHandler = Api }) { BaseAddress = new Uri("http://localhost/") };

            await client.GetAsync("/api/app/teasers");
            await client.SendAsync(new HttpRequestMessage(HttpMethod.Get, "/api/app/favourites") { Headers = { { "Authorization", "Bearer mine" } } });
            // AddToken puts the stored token into the client's default headers.
            var plain = await new HttpClient().AddToken(Storage);

            // The first request gets the stored token; the second keeps the Authorization header
            // it already had.
            Assert.Equal(["Bearer tok", "Bearer mine"], Api.Sent.Select(s => s.Request.Headers.Authorization!.ToString()));
            Assert.Equal("Bearer tok", plain.DefaultRequestHeaders.Authorization!.ToString());
            // A stored token counts as logged in.
            Assert.True(await Security.IsLoggedIn(Storage));
        }

        [Fact]
        public async Task A_notification_sent_through_the_hub_comes_back_as_ItemChanged()
        {
            var builder = WebApplication.CreateBuilder();
            // Port 0 lets the system pick a free port, which app.Urls reports once the host has
            // started.
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            builder.Services.AddSignalR();
            await using var app = builder.Build();
            app.MapHub<EchoHub>("/NotificationHub");
            await app.StartAsync();
            // The service is given the host's address as its base URI.
            await using var service = new NotificationService(new FixedNavigation(app.Urls.Single() + "/"));
            var received = new TaskCompletionSource<Item>();
            service.ItemChanged += item => received.TrySetResult(item);

            // The constructor starts the connection without waiting for it.
            for (var tries = 0; ; tries++)
            {
                try
                {
                    await service.SendNotificationAsync(new Item { ItemId = 3, Title = "Evening calm" });
                    break;
                }
                catch (InvalidOperationException) when (tries < 50)
                {
                    // Sending before the connection is up throws InvalidOperationException. The
                    // loop retries every 100 ms, and after 50 tries the filter stops catching and
                    // the exception fails the test.
                    await Task.Delay(100);
                }
            }

            // The echo arrives through the ItemChanged event, and the wait is capped at ten
            // seconds.
            Assert.Equal("Evening calm", (await received.Task.WaitAsync(TimeSpan.FromSeconds(10))).Title);
        }

        private class EchoHub : Hub
        {
            /// <summary>
            /// Echoes to every client, the sender included, under the method name ItemChanged.
            /// </summary>
            public Task SendNotification(Item item) => Clients.All.SendAsync("ItemChanged", item);
        }
    }
}
