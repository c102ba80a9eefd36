/*
 * Client for the items and categories REST endpoints, resolved against the app's own base URI.
 * Reads and some writes use options, which accept case-insensitive property names and reference
 * metadata. Item creation and update then broadcast the item through the notification service so
 * other listeners hear of the change, while deletes and category changes do not.
 */
using BriveRen.Shared.Interfaces;
using BriveRen.Shared.Models;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace BriveRen.Shared.Services
{
    public class ItemApiService : IItemApiService
    {
        private readonly HttpClient _httpClient;
        private readonly INotificationService _notificationService;
        /// <summary>
        /// Preserve reads and writes $id/$ref metadata, so object graphs that point back to
        /// themselves round-trip without endless nesting.
        /// </summary>
        JsonSerializerOptions options = new()
        {
            ReferenceHandler = ReferenceHandler.Preserve,
            PropertyNameCaseInsensitive = true
        };

        public ItemApiService(HttpClient httpClient, NavigationManager manager, INotificationService notificationService)
        {
            _httpClient = httpClient;
            // Set in the constructor because HttpClient rejects a BaseAddress change once its
            // first request has been sent.
            _httpClient.BaseAddress = new Uri(manager.BaseUri);
            _notificationService = notificationService;
        }

        public async Task<List<Item>> GetItemsAsync()
        {
            var items = await _httpClient.GetFromJsonAsync<IEnumerable<Item>>("/api/items", options);
            // A null JSON body becomes an empty list.
            return items?.ToList() ?? [];
        }
        public async Task<Item> GetItemByIdAsync(int id)
        {
            return await _httpClient.GetFromJsonAsync<Item>($"/api/items/{id}", options);
        }
        public async Task<Item?> CreateItemAsync(Item item)
        {
            var response = await _httpClient.PostAsJsonAsync("/api/items", item);
            // A non-success status throws HttpRequestException, so a failed create sends no
            // notification.
            response.EnsureSuccessStatusCode();
            var createdItem = await response.Content.ReadFromJsonAsync<Item>();
            // Only the server's returned copy is broadcast, and only when the body deserializes to
            // an item.
            if (createdItem != null)
                await _notificationService.SendNotificationAsync(createdItem);
            return createdItem;
        }
        public async Task UpdateItemAsync(Item item)
        {
            var response = await _httpClient.PutAsJsonAsync($"/api/items/{item.ItemId}", item, options) ;
            response.EnsureSuccessStatusCode();
            // Broadcasts the item as sent, since the PUT response body is not read.
            await _notificationService.SendNotificationAsync(item);
        }
        public async Task DeleteItemAsync(int id)
        {
            // Deletes raise no notification, so ItemChanged listeners learn only of creates and
            // updates made through this service.
            var response = await _httpClient.DeleteAsync($"/api/items/{id}");
            response.EnsureSuccessStatusCode();
        }

        public async Task<List<Category>> GetCategoriesAsync()
        {
            var categories = await _httpClient.GetFromJsonAsync<IEnumerable<Category>>("/api/categories", options);
            return categories?.ToList() ?? [];
        }
        public async Task<Category?> GetCategoryByIdAsync(int id)
        {
            return await _httpClient.GetFromJsonAsync<Category>($"/api/categories/{id}", options);
        }
        public async Task<Category?> CreateCategoryAsync(Category category)
        {
            var response = await _httpClient.PostAsJsonAsync("/api/categories", category, options);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadFromJsonAsync<Category>();
        }
        public async Task UpdateCategoryAsync(Category category)
        {
            var response = await _httpClient.PutAsJsonAsync($"/api/categories/{category.CategoryId}", category);
            response.EnsureSuccessStatusCode();
        }
        public async Task DeleteCategoryAsync(int id)
        {
            var response = await _httpClient.DeleteAsync($"/api/categories/{id}");
            response.EnsureSuccessStatusCode();
        }
    }
}
