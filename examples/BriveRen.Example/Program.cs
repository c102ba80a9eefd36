// Shows the library calls that no page makes, against the running API stand-in:
// dotnet run --project examples/BriveRen.Example [base URL, http://127.0.0.1:5000/ unless given]
using System.Net.Http.Headers;
using System.Net.Http.Json;
using BriveRen.Shared.Models;
using BriveRen.Shared.Services;
using Microsoft.AspNetCore.Components;

var baseUri = args.FirstOrDefault() ?? "http://127.0.0.1:5000/";

// The leading slash in "/api/auth" replaces any path in the base URL, so a base ending in /app/
// still posts to /api/auth at the host root. A rejected sign-in makes EnsureSuccessStatusCode
// throw before anything is created.
var logIn = await new HttpClient().PostAsJsonAsync(new Uri(new Uri(baseUri), "/api/auth"),
    new AuthCredentials { Username = "user@mail.example", Password = "<password>" });
var token = (await logIn.EnsureSuccessStatusCode().Content.ReadFromJsonAsync<AuthToken>())!;
Console.WriteLine($"POST /api/auth: signed in as {token.Name}");

var client = new HttpClient();
// Every request made through this client carries the token as a Bearer header, and both
// ItemApiService and the later calls use this client.
client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.token);
// A NavigationManager that works outside a browser, initialised with the base URI as both its base
// and its current URI.
var navigation = new ServerNavigation(baseUri);
await using var notifications = new NotificationService(navigation);
var changed = new TaskCompletionSource<Item>();
// TrySetResult keeps only the first notification; later ones are ignored instead of throwing as
// SetResult would.
notifications.ItemChanged += item => changed.TrySetResult(item);
var items = new ItemApiService(client, navigation, notifications);

// The ! assumes the server returns the created category, whose id is then reused for the update,
// the read and the delete.
var category = (await items.CreateCategoryAsync(new Category { CategoryName = "Example", Description = "Made by the example" }))!;
Console.WriteLine($"CreateCategoryAsync: #{category.CategoryId} {category.CategoryName}");
category.CategoryName = "Example, renamed";
await items.UpdateCategoryAsync(category);
var read = (await items.GetCategoryByIdAsync(category.CategoryId))!;
Console.WriteLine($"UpdateCategoryAsync, then GetCategoryByIdAsync: #{read.CategoryId} {read.CategoryName}");

// NotificationService starts its connection in its constructor without waiting for it.
await Task.Delay(TimeSpan.FromSeconds(1));
var created = (await items.CreateItemAsync(new Item { Title = "Example item", Teaser = "Made by the example" }))!;
Console.WriteLine($"CreateItemAsync: #{created.ItemId} {created.Title}");
// The run relies on creating the item leading to an ItemChanged notification. If none arrives,
// WaitAsync throws a TimeoutException after ten seconds.
var notified = await changed.Task.WaitAsync(TimeSpan.FromSeconds(10));
Console.WriteLine($"ItemChanged: #{notified.ItemId} {notified.Title}");

await items.DeleteItemAsync(created.ItemId);
await items.DeleteCategoryAsync(category.CategoryId);
// The count covers every category still on the server, so it is not zero when other categories
// exist.
Console.WriteLine($"DeleteCategoryAsync: #{category.CategoryId} deleted; {(await items.GetCategoriesAsync()).Count} categories left");

/// <summary>
/// NavigationManager is abstract and its Initialize method is protected, so a subclass is needed to
/// build one outside a Blazor host.
/// </summary>
class ServerNavigation : NavigationManager
{
    public ServerNavigation(string baseUri) => Initialize(baseUri, baseUri);
}
