/*
 * A contract for listing, reading, creating, updating and deleting items and categories. The
 * create calls and GetCategoryByIdAsync may return null, while GetItemByIdAsync returns a non-null
 * Item.
 */
using BriveRen.Shared.Models;

namespace BriveRen.Shared.Services
{
    public interface IItemApiService
    {
        Task<List<Item>> GetItemsAsync();
        Task<Item> GetItemByIdAsync(int id);
        Task<Item?> CreateItemAsync(Item item);
        Task UpdateItemAsync(Item item);
        Task DeleteItemAsync(int id);
        Task<List<Category>> GetCategoriesAsync();
        Task<Category?> GetCategoryByIdAsync(int id);
        Task<Category?> CreateCategoryAsync(Category category);
        Task UpdateCategoryAsync(Category category);
        Task DeleteCategoryAsync(int id);
    }
}
