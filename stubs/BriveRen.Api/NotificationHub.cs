// Part of the stand-in API server: the SignalR hub that NotificationService connects to.
using BriveRen.Shared.Models;
using Microsoft.AspNetCore.SignalR;

namespace BriveRen.Api
{
    public class NotificationHub : Hub
    {
        public Task SendNotification(Item item) => Clients.All.SendAsync("ItemChanged", item);
    }
}
