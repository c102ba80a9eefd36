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
        JsonSerializerOptions options = new()
        {
            ReferenceHandler = ReferenceHandler.Preserve,
            PropertyNameCaseInsensitive = true
        };

        public ItemApiService(HttpClient httpClient, NavigationManager manager, INotificationService notificationservice)
        {
            _httpClient = httpClient;
            _httpClient.BaseAddress = new Uri(manager.BaseUri);
            _notificationService = notificationservice;
        }

        public async Task<List<Item>> GetItemsAsync()
        {
            var db = await _httpClient.GetFromJsonAsync<IEnumerable<Item>>("/api/items", options);
            return db?.ToList() ?? [];
        }
        public async Task<Item> GetItemByIdAsync(int id)
        {
            return await _httpClient.GetFromJsonAsync<Item>($"/api/items/{id}", options);
        }
        public async Task<Item?> CreateItemAsync(Item Item)
        {
            var response = await _httpClient.PostAsJsonAsync("/api/items", Item);
            response.EnsureSuccessStatusCode();
            var post = await response.Content.ReadFromJsonAsync<Item>();
            if (post != null)
                await _notificationService.SendNotificationAsync(post);
            return post;
        }
        public async Task UpdateItemAsync(Item Item)
        {
            var response = await _httpClient.PutAsJsonAsync($"/api/items/{Item.ItemId}", Item, options) ;
            response.EnsureSuccessStatusCode();
            await _notificationService.SendNotificationAsync(Item);
        }
        public async Task DeleteItemAsync(int id)
        {
            var response = await _httpClient.DeleteAsync($"/api/items/{id}");
            response.EnsureSuccessStatusCode();
        }

        public async Task<List<Category>> GetCategoriesAsync()
        {
            var db = await _httpClient.GetFromJsonAsync<IEnumerable<Category>>("/api/categories", options);
            return db?.ToList() ?? [];
        }
        public async Task<Category?> GetCategoryByIdAsync(int id)
        {
            return await _httpClient.GetFromJsonAsync<Category>($"/api/categories/{id}", options);
        }
        public async Task<Category?> CreateCategoryAsync(Category Category)
        {
            var response = await _httpClient.PostAsJsonAsync("/api/categories", Category, options);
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
