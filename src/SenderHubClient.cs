/*
 * Wraps a SignalR hub connection for the sending side. The constructor builds the connection and
 * routes each named server message to the event of the same name. The async methods call hub
 * methods by name and wrap the outcome in a Result. The caller must start Connection before making
 * any call. A call on a stopped or broken connection does not throw; it comes back as a failed
 * Result. Handlers can be attached at any time, because each callback reads the event field only
 * when a message arrives.
 */
using EvnoLia.RealTimeSupport.Client.SignalR.Contracts;
using EvnoLia.RealTimeSupport.Client.SignalR.Delegates;
using EvnoLia.RealTimeSupport.Rest.RequestModels;
using EvnoLia.RealTimeSupport.Rest.ResponseModels;
using EvnoLia.RealTimeSupport.Rest.ResultModels;
using EvnoLia.Results;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ActionStatus = EvnoLia.RealTimeSupport.Rest.RequestModels.ActionStatus;
using InstallationMeta = EvnoLia.RealTimeSupport.Rest.RequestModels.InstallationMeta;
using RequestedFiles = EvnoLia.RealTimeSupport.Rest.RequestModels.RequestedFiles;
using ShipFailure = EvnoLia.RealTimeSupport.Rest.RequestModels.ShipFailure;
using ShipSuccess = EvnoLia.RealTimeSupport.Rest.RequestModels.ShipSuccess;

namespace EvnoLia.RealTimeSupport.Client.SignalR
{
    public class SenderHubClient : ISenderHubClient
    {
        public SenderHubClient(string url)
        {
            Connection = new HubConnectionBuilder().WithUrl(url).Build();
            // With no handler attached, the null-conditional gives null and the callback returns a
            // finished task instead of a null Task. With several handlers attached, only the task
            // of the last one is returned.
            Connection.On<ReceiverMeta>(nameof(ReceiverJoined), m => ReceiverJoined?.Invoke(m) ?? Task.CompletedTask);
            Connection.On<ReceiverMeta>(nameof(ReceiverLeft), m => ReceiverLeft?.Invoke(m) ?? Task.CompletedTask);
            Connection.On<CollectableFilesFilters>(nameof(FilesRequested), f => FilesRequested?.Invoke(f) ?? Task.CompletedTask);
            Connection.On<ShipOrderById, ReceiverMeta, ExternalUser>(nameof(ShipOrderByIdRequested), (o, r, u) => ShipOrderByIdRequested?.Invoke(o, r, u) ?? Task.CompletedTask);
            // These callbacks return a value, so the server can wait for the client's answer. When
            // no handler is attached, the answer sent back is null.
            Connection.On<UnshipOrderById, ReceiverMeta, ExternalUser, UnshipResult>(nameof(UnshipOrderByIdRequested), (o, r, u) => UnshipOrderByIdRequested?.Invoke(o, r, u) ?? Task.FromResult<UnshipResult>(null));
            Connection.On(nameof(AnnouncementsChanged), () => AnnouncementsChanged?.Invoke() ?? Task.CompletedTask);
            Connection.On<PushedSettings>(nameof(SettingsPushed), s => SettingsPushed?.Invoke(s) ?? Task.CompletedTask);
            Connection.On<ReceiverMeta, ExternalUser, IDictionary<string, object>>(nameof(SettingsRequested), (r, u) => SettingsRequested?.Invoke(r, u) ?? Task.FromResult<IDictionary<string, object>>(null));
            Connection.On<ReceiverMeta, ExternalUser, RestResult>(nameof(ClientLogoutRequested), (r, u) => ClientLogoutRequested?.Invoke(r, u) ?? Task.FromResult<RestResult>(null));
        }

        /// <summary>
        /// Exposed so the caller can start and stop the connection; this class never starts it.
        /// </summary>
        public HubConnection Connection { get; }

        public event ReceiverHandler ReceiverJoined;
        public event ReceiverHandler ReceiverLeft;
        public event FilesRequestedHandler FilesRequested;
        public event ShipOrderByIdRequestedHandler ShipOrderByIdRequested;
        public event UnshipOrderByIdRequestedHandler UnshipOrderByIdRequested;
        public event AnnouncementsChangedHandler AnnouncementsChanged;
        public event SettingsPushedHandler SettingsPushed;
        public event SettingsRequestedHandler SettingsRequested;
        public event ClientLogoutRequestedHandler ClientLogoutRequested;

        public Task<Result<Installation>> RegisterInstallationAsync(InstallationMeta instalattioMeta) => Invoke<Installation>("RegisterInstallation", instalattioMeta);

        public Task<Result<IEnumerable<ReceiverMeta>>> ListSubscribedReceiversAsync() => Invoke<IEnumerable<ReceiverMeta>>("ListSubscribedReceivers");

        public Task<Result> SendRequestedFilesAsync(RequestedFiles files) => Invoke("SendRequestedFiles", files);
        public Task<Result> OrderShippingSuccessfulAsync(ShipSuccess ship) => Invoke("OrderShippingSuccessful", ship);
        public Task<Result> OrderShippingFailedAsync(ShipFailure ship) => Invoke("OrderShippingFailed", ship);

        public Task<Result<IEnumerable<Announcement>>> GetActiveAnnouncements() => Invoke<IEnumerable<Announcement>>("GetActiveAnnouncements");

        public Task<Result> StoreSettingsAsync(IDictionary<string, object> settingsDict) => Invoke("StoreSettings", settingsDict);
        public Task<Result> SettingsAppliedAsync(AppliedSettings settings) => Invoke("SettingsApplied", settings);
        public Task<Result> UpdateActionStatusAsync(ActionStatus actionStatus) => Invoke("UpdateActionStatus", actionStatus);

        /// <summary>
        /// For calls whose reply is not needed, the reply is read as object and then dropped. A
        /// Result&lt;object&gt; is returned as a plain Result because it derives from Result.
        /// </summary>
        private async Task<Result> Invoke(string method, object arg) => await Invoke<object>(method, arg);

        /// <summary>
        /// Calls with no arguments pass an empty params array, so the hub method receives no
        /// arguments.
        /// </summary>
        private async Task<Result<T>> Invoke<T>(string method, params object[] args)
        {
            try
            {
                return Result.Ok(await Connection.InvokeCoreAsync<T>(method, args));
            }
            catch (Exception e)
            {
                return Result.Fail<T>(e.Message);
            }
        }
    }
}
