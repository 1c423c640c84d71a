// Stand-in for the real support back end, which can't be had here: an in-memory SignalR hub at
// /hub that registers installations, joins receivers to them and hands calls on between the two.
using EvnoLia.RealTimeSupport.Rest.ResponseModels;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EvnoLia.RealTimeSupport.BackEnd
{
    public class SupportHub : Hub
    {
        private static readonly ConcurrentDictionary<string, string> InstallationOf = new();
        private static readonly ConcurrentDictionary<string, ReceiverMeta> Receivers = new();
        private static readonly ConcurrentDictionary<string, object> Settings = new();
        private static readonly ConcurrentQueue<Announcement> Announcements = new();

        private string Installation => InstallationOf[Context.ConnectionId];

        public async Task<Installation> RegisterInstallation(InstallationMeta meta)
        {
            InstallationOf[Context.ConnectionId] = Context.ConnectionId;
            await Groups.AddToGroupAsync(Context.ConnectionId, Installation);
            return new Installation { Id = Installation, Name = meta.Name };
        }

        public IEnumerable<ReceiverMeta> ListSubscribedReceivers() =>
            Receivers.Where(r => InstallationOf[r.Key] == Installation).Select(r => r.Value).ToList();

        public Task SendRequestedFiles(object files) => HandOn("RequestedFilesReceived", files);
        public Task OrderShippingSuccessful(object ship) => HandOn("ShipSucceeded", ship);
        public Task OrderShippingFailed(object ship) => HandOn("ShipFailed", ship);
        public Task SettingsApplied(object settings) => HandOn("SettingsApplied", settings);
        public Task UpdateActionStatus(object actionStatus) => HandOn("UpdateActionStatusRequested", actionStatus);
        public void StoreSettings(object settingsDict) => Settings[Installation] = settingsDict;
        public IEnumerable<Announcement> GetActiveAnnouncements() => Announcements;

        public async Task JoinInstallation(string installationId, ReceiverMeta meta)
        {
            InstallationOf[Context.ConnectionId] = installationId;
            Receivers[Context.ConnectionId] = meta;
            await Groups.AddToGroupAsync(Context.ConnectionId, installationId);
            await Clients.Client(installationId).SendAsync("ReceiverJoined", meta);
        }

        public Task Send(string method, object[] args) => Clients.Client(Installation).SendCoreAsync(method, args);
        public Task<object> Invoke(string method, object[] args) => Clients.Client(Installation).InvokeCoreAsync<object>(method, args, default);
        public object GetStoredSettings() => Settings[Installation];

        public Task PostAnnouncement(Announcement announcement)
        {
            Announcements.Enqueue(announcement);
            return Clients.All.SendAsync("AnnouncementsChanged");
        }

        public override Task OnDisconnectedAsync(Exception exception) => Receivers.TryRemove(Context.ConnectionId, out var meta)
            ? Clients.Client(Installation).SendAsync("ReceiverLeft", meta) : Task.CompletedTask;

        private Task HandOn(string method, object arg) => Clients.OthersInGroup(Installation).SendAsync(method, arg);
    }

    public static class Program
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.AddSignalR();
            var app = builder.Build();
            app.MapHub<SupportHub>("/hub");
            return app;
        }

        public static void Main(string[] args) => Build(args).Run();
    }
}
