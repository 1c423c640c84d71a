using Microsoft.AspNetCore.SignalR.Client;
using EvnoLia.RealTimeSupport.Client.SignalR.Delegates;
using EvnoLia.RealTimeSupport.Rest.RequestModels;
using EvnoLia.RealTimeSupport.Rest.ResponseModels;
using EvnoLia.Results;
using System.Collections.Generic;
using System.Threading.Tasks;
using ActionStatus = EvnoLia.RealTimeSupport.Rest.RequestModels.ActionStatus;
using InstallationMeta = EvnoLia.RealTimeSupport.Rest.RequestModels.InstallationMeta;
using RequestedFiles = EvnoLia.RealTimeSupport.Rest.RequestModels.RequestedFiles;
using ShipFailure = EvnoLia.RealTimeSupport.Rest.RequestModels.ShipFailure;
using ShipSuccess = EvnoLia.RealTimeSupport.Rest.RequestModels.ShipSuccess;

namespace EvnoLia.RealTimeSupport.Client.SignalR.Contracts
{
    /// <summary>
    /// Installation-side hub contract: events are raised for calls arriving from support staff, and
    /// the async methods report back to the server.
    /// </summary>
    public interface ISenderHubClient
    {
        /// <summary>
        /// The underlying SignalR connection, exposed so callers can start, stop or watch it
        /// directly.
        /// </summary>
        HubConnection Connection { get; }

        /// <summary>
        /// Raised when a support receiver joins this installation's hub; ReceiverLeft is its
        /// counterpart.
        /// </summary>
        event ReceiverHandler ReceiverJoined;
        event ReceiverHandler ReceiverLeft;

        /// <summary>
        /// Answer through SendRequestedFilesAsync, using the filters passed to the handler.
        /// </summary>
        event FilesRequestedHandler FilesRequested;

        /// <summary>
        /// Report the outcome through OrderShippingSuccessfulAsync or OrderShippingFailedAsync.
        /// </summary>
        event ShipOrderByIdRequestedHandler ShipOrderByIdRequested;
        /// <summary>
        /// Unlike shipping, the handler returns its UnshipResult directly instead of reporting it
        /// by a separate call.
        /// </summary>
        event UnshipOrderByIdRequestedHandler UnshipOrderByIdRequested;

        /// <summary>
        /// Carries no data; call GetActiveAnnouncements to fetch the current list.
        /// </summary>
        event AnnouncementsChangedHandler AnnouncementsChanged;

        /// <summary>
        /// Confirm applied settings through SettingsAppliedAsync.
        /// </summary>
        event SettingsPushedHandler SettingsPushed;
        /// <summary>
        /// The handler returns the settings dictionary itself as its reply.
        /// </summary>
        event SettingsRequestedHandler SettingsRequested;

        /// <summary>
        /// The handler's RestResult is the reply to the logout request.
        /// </summary>
        event ClientLogoutRequestedHandler ClientLogoutRequested;

        /// <summary>
        /// Register installation instance at the server
        /// </summary>
        /// <param name="instalattioMeta">Installation settings</param>
        Task<Result<Installation>> RegisterInstallationAsync(InstallationMeta instalattioMeta);

        /// <summary>
        /// Returns info about receivers subscribed to this installation at the server
        /// </summary>
        Task<Result<IEnumerable<ReceiverMeta>>> ListSubscribedReceiversAsync();

        /// <summary>
        /// Send files requested through <see cref="FilesRequestedHandler"/> call
        /// </summary>
        /// <param name="files">Collectable files</param>
        Task<Result> SendRequestedFilesAsync(RequestedFiles files);

        #region Helpers for HOW actions

        /// <summary>
        /// Send notification about successful order ship to server.
        /// </summary>
        /// <remarks>
        /// Server will contact receivers last used to login into given 
        /// EvnoLia installation and post results of the operation
        /// </remarks>
        Task<Result> OrderShippingSuccessfulAsync(ShipSuccess ship);

        /// <summary>
        /// Send notification about failed order ship to server.
        /// </summary>
        Task<Result> OrderShippingFailedAsync(ShipFailure ship);


        /// <summary>
        /// Request active (as of now) annoucements from the server.
        /// </summary>
        Task<Result<IEnumerable<Announcement>>> GetActiveAnnouncements();

        #endregion

        #region Helpers for push settings actions

        /// <summary>
        /// Pushes settings from ClientApp cache to the server storage 
        /// </summary>
        Task<Result> StoreSettingsAsync(IDictionary<string, object> settingsDict);

        /// <summary>
        /// Posts confirmation to the backend that the users settings have been applied on the 
        /// client's side
        /// </summary>
        Task<Result> SettingsAppliedAsync(AppliedSettings settings);

        #endregion

        /// <summary>
        /// Propagates action status information to all receivers currently
        /// connected at given installation's Hub.
        /// </summary>
        Task<Result> UpdateActionStatusAsync(ActionStatus actionStatus);
    }
}
