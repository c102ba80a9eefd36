using BriveRen.Shared.Models;

namespace BriveRen.Shared.Services
{
    public interface IItemApiService
    {
        Task<List<Item>> GetItemsAsync();
        Task<Item> GetItemByIdAsync(int id);
        Task<Item?> CreateItemAsync(Item Item);
        Task UpdateItemAsync(Item Item);
        Task DeleteItemAsync(int id);
        Task<List<Category>> GetCategoriesAsync();
        Task<Category?> GetCategoryByIdAsync(int id);
        Task<Category?> CreateCategoryAsync(Category Category);
        Task UpdateCategoryAsync(Category category);
        Task DeleteCategoryAsync(int id);
    }
}
