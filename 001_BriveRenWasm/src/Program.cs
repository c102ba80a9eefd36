/*
 * Starts the Blazor WebAssembly client. App is mounted on #app and HeadOutlet after the head
 * element. Local storage is registered, along with a named "api" HttpClient based at the host
 * address with JwtTokenHeaderHandler in its pipeline, and the notification and item API services.
 * RunAsync then hosts the app.
 */
using Blazored.LocalStorage;
using BriveRen.Shared.Interfaces;
using BriveRen.Shared.Services;
using BriveRen.Wasm;
using BriveRen.Wasm.Utils;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

builder.Services.AddBlazoredLocalStorage();
builder.Services.AddTransient<JwtTokenHeaderHandler>();
builder.Services.AddHttpClient("api", client => client.BaseAddress = new Uri(builder.HostEnvironment.BaseAddress))
    .AddHttpMessageHandler<JwtTokenHeaderHandler>();
// A component that injects a plain HttpClient gets the named "api" client, so it shares that base
// address and handler.
builder.Services.AddScoped(sp => sp.GetRequiredService<IHttpClientFactory>().CreateClient("api"));
builder.Services.AddScoped<INotificationService, NotificationService>();
builder.Services.AddHttpClient<IItemApiService, ItemApiService>()
    .AddHttpMessageHandler<JwtTokenHeaderHandler>();

await builder.Build().RunAsync();
