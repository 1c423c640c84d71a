/*
 * Declares the asynchronous handler delegates behind the sender hub client's events, so each
 * subscriber returns a Task the raiser can await. Most return a bare Task, while the unship,
 * settings-request and logout handlers return a value to the caller. The aliases bind
 * ActionStatus, InstallationMeta, RequestedFiles, ShipFailure and ShipSuccess to the
 * ResponseModels types.
 */
using EvnoLia.RealTimeSupport.Rest.RequestModels;
using EvnoLia.RealTimeSupport.Rest.ResponseModels;
using EvnoLia.RealTimeSupport.Rest.ResultModels;
using System.Collections.Generic;
using System.Threading.Tasks;
using ActionStatus = EvnoLia.RealTimeSupport.Rest.ResponseModels.ActionStatus;
using InstallationMeta = EvnoLia.RealTimeSupport.Rest.ResponseModels.InstallationMeta;
using RequestedFiles = EvnoLia.RealTimeSupport.Rest.ResponseModels.RequestedFiles;
using ShipFailure = EvnoLia.RealTimeSupport.Rest.ResponseModels.ShipFailure;
using ShipSuccess = EvnoLia.RealTimeSupport.Rest.ResponseModels.ShipSuccess;

namespace EvnoLia.RealTimeSupport.Client.SignalR.Delegates
{
    public delegate Task ReceiverHandler(ReceiverMeta receiverMeta);
    public delegate Task InstallationHandler(Installation installation);
    public delegate Task ReceiverForInstallationHandler(InstallationMeta installationMeta, ReceiverMeta receiverMeta);

    public delegate Task FilesRequestedHandler(CollectableFilesFilters filters);

    public delegate Task ShipOrderByIdRequestedHandler(ShipOrderById shipOrder, ReceiverMeta receiverMeta, ExternalUser externalUser);
    /// <summary>
    /// Unlike the ship handler, it returns an UnshipResult, so the caller gets the outcome of the
    /// unship attempt.
    /// </summary>
    public delegate Task<UnshipResult> UnshipOrderByIdRequestedHandler(UnshipOrderById unshipOrder, ReceiverMeta receiverMeta, ExternalUser externalUser);
    public delegate Task RequestedFilesReceivedHandler(RequestedFiles files);
    public delegate Task ShipSucceededHandler(ShipSuccess ship);
    public delegate Task ShipFailedHandler(ShipFailure ship);
    public delegate Task UpdateActionStatusRequestedHandler(ActionStatus actionStatus);

    /// <summary>
    /// Carries no payload, so subscribers must fetch the current set themselves, for example
    /// through GetActiveAnnouncements.
    /// </summary>
    public delegate Task AnnouncementsChangedHandler();

    public delegate Task SettingsPushedHandler(PushedSettings settings);
    public delegate Task SettingsAppliedHandler(SettingsPushResult settingsResult);
    /// <summary>
    /// The subscriber supplies settings as a string-keyed dictionary, the same shape
    /// StoreSettingsAsync accepts.
    /// </summary>
    public delegate Task<IDictionary<string, object>> SettingsRequestedHandler(ReceiverMeta receiverMeta, ExternalUser externalUser);

    public delegate Task<RestResult> ClientLogoutRequestedHandler(ReceiverMeta receiverMeta, ExternalUser externalUser);
}
