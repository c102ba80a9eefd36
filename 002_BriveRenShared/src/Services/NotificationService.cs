/*
 * Wraps a SignalR connection to the app's /NotificationHub. Incoming ItemChanged messages are
 * relayed to the ItemChanged event, and SendNotificationAsync pushes an item to the hub.
 */
using BriveRen.Shared.Interfaces;
using BriveRen.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR.Client;
using System.Threading.Tasks;

namespace BriveRen.Shared.Services
{
    public class NotificationService : IAsyncDisposable, INotificationService
    {
        private readonly HubConnection _hubConnection;

        public NotificationService(NavigationManager navigationManager)
        {
			_hubConnection = new HubConnectionBuilder()
                .WithUrl(navigationManager.ToAbsoluteUri("/NotificationHub"))
                .Build();

            // With no event subscribers an incoming item is dropped.
            _hubConnection.On<Item>("ItemChanged", (item) => {
				ItemChanged?.Invoke(item);
			});

            // Not awaited, so the constructor returns before the connection is up and a start
            // failure is not observed here.
            _ = _hubConnection.StartAsync();
        }

		public event Action<Item>? ItemChanged;

		public async Task SendNotificationAsync(Item item)
        {
            // A start that failed, or a connection that closed, is started again before sending.
            if (_hubConnection.State == HubConnectionState.Disconnected)
                await _hubConnection.StartAsync();
            await _hubConnection.SendAsync("SendNotification", item);
        }

        public async ValueTask DisposeAsync()
        {
            // Disposing the connection also ends the ItemChanged relay.
            await _hubConnection.DisposeAsync();
        }
	}
}
