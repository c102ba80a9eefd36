/*
 * Provides the fakes shared by the page and service tests. FakeApi stands in for the network under
 * the tests' HttpClients. PageTest wires FakeApi, local storage, configuration and a recording
 * notification service into each bunit context. Notifications records items instead of sending
 * them, and FixedNavigation gives code outside bunit a NavigationManager with a set base URI.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using Blazored.LocalStorage;
using BriveRen.Shared.Interfaces;
using BriveRen.Shared.Models;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace BriveRen.Tests
{
    /// <summary>
    /// Answers "METHOD /path?query" from a table, as JSON, or with the status code given; anything
    /// else is 404. Records every request with its body.
    /// </summary>
    public class FakeApi : HttpMessageHandler
    {
        /// <summary>
        /// Each value is either an HttpStatusCode, answered with that status and no body, or any
        /// other object, answered as JSON with 200.
        /// </summary>
        public Dictionary<string, object> Answers { get; } = new();
        public List<(HttpRequestMessage Request, string Body)> Sent { get; } = new();

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The body is captured as text when the request is sent, so tests can inspect it
            // later. Requests without content record an empty string.
            Sent.Add((request, request.Content == null ? "" : await request.Content.ReadAsStringAsync(cancellationToken)));
            // Case order matters: a missing key gives null and 404, and a status code gives that
            // status. Anything else is serialized as its runtime type, so a JsonElement already
            // built with other options goes out as it is.
            return Answers.GetValueOrDefault(Key(request)) switch
            {
                null => new HttpResponseMessage(HttpStatusCode.NotFound),
                HttpStatusCode status => new HttpResponseMessage(status),
                var answer => new HttpResponseMessage(HttpStatusCode.OK) { Content = JsonContent.Create(answer, answer.GetType()) }
            };
        }

        /// <summary>
        /// Finds the most recent request with the given key, and throws if none was sent.
        /// </summary>
        public (HttpRequestMessage Request, string Body) Last(string key) => Sent.Last(s => Key(s.Request) == key);

        /// <summary>
        /// Keys include the query string, so "/api/app/search?q=calm" differs from the bare path.
        /// </summary>
        private static string Key(HttpRequestMessage request) => $"{request.Method} {request.RequestUri!.PathAndQuery}";
    }

    /// <summary>
    /// A bunit context with the services the pages inject: the real local storage over bunit's
    /// JS interop, an HttpClient on FakeApi, and the client's settings.
    /// </summary>
    public abstract class PageTest : BunitContext
    {
        /// <summary>
        /// Web defaults give camelCase names, and Preserve adds $id/$ref so shared objects stay
        /// shared.
        /// </summary>
        protected static readonly JsonSerializerOptions Preserve = new(JsonSerializerDefaults.Web) { ReferenceHandler = ReferenceHandler.Preserve };

        protected readonly FakeApi Api = new();
        protected readonly Notifications Notifications = new();

        protected PageTest()
        {
            // Loose mode lets JS calls without a setup, such as localStorage.setItem, return
            // default results while still being recorded.
            JSInterop.Mode = JSRuntimeMode.Loose;
            Services.AddBlazoredLocalStorage();
            Services.AddSingleton(new HttpClient(Api) { BaseAddress = new Uri("http://localhost/") });
            Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?> { ["APIBaseUrl"] = "" }).Build());
            Services.AddSingleton<INotificationService>(Notifications);
        }

        protected NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();

        protected ILocalStorageService Storage => Services.GetRequiredService<ILocalStorageService>();

        /// <summary>
        /// Every getItem for authToken now returns "tok", which pages then send as "Bearer tok".
        /// </summary>
        protected void SignIn() => JSInterop.Setup<string>("localStorage.getItem", "authToken").SetResult("tok");

        /// <summary>
        /// True once any setItem call was made for the key, whatever value it wrote.
        /// </summary>
        protected bool Stored(string key) => JSInterop.Invocations.Any(i => i.Identifier == "localStorage.setItem" && Equals(i.Arguments[0], key));

        /// <summary>
        /// Wraps the cards in a ListContent whose Meta.ItemCount is their number; no cards gives an
        /// empty list with count 0.
        /// </summary>
        protected static ListContent Cards(params CardItem[] cards) => new() { Meta = new Meta { ItemCount = cards.Length }, Data = cards.ToList() };
    }

    public class Notifications : INotificationService
    {
        public List<Item> Sent { get; } = new();

        public event Action<Item>? ItemChanged;

        public Task SendNotificationAsync(Item item)
        {
            Sent.Add(item);
            return Task.CompletedTask;
        }
    }

    public class FixedNavigation : NavigationManager
    {
        /// <summary>
        /// Initialize sets both the base URI and the current URI to the given address.
        /// </summary>
        public FixedNavigation(string baseUri) => Initialize(baseUri, baseUri);
    }
}
