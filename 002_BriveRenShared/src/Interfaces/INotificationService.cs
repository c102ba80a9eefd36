/*
 * Sending an item notification, and an event for items that change.
 */
using BriveRen.Shared.Models;

namespace BriveRen.Shared.Interfaces
{
    public interface INotificationService
    {
        event Action<Item>? ItemChanged;
        Task SendNotificationAsync(Item item);
    }
}
