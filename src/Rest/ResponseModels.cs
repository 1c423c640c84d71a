/*
 * Shapes for data that the hub sends to the client: messages routed to events, and replies to hub
 * calls such as RegisterInstallation.
 */
using System.Collections.Generic;

namespace EvnoLia.RealTimeSupport.Rest.ResponseModels
{
    public class Installation { public string Id { get; set; } public string Name { get; set; } }
    public class ReceiverMeta { public string Name { get; set; } }
    public class ExternalUser { public string Login { get; set; } }
    public class CollectableFilesFilters { public string Pattern { get; set; } }
    public class ShipOrderById { public string OrderId { get; set; } }
    public class UnshipOrderById { public string OrderId { get; set; } }
    public class PushedSettings { public IDictionary<string, object> Settings { get; set; } }
    public class Announcement { public string Text { get; set; } }

    /// <summary>
    /// These empty subclasses give the request shapes the same names in this namespace.
    /// SenderHubClient imports both namespaces, so it aliases each of these names to the
    /// RequestModels type so that the names are not ambiguous.
    /// </summary>
    public class InstallationMeta : RequestModels.InstallationMeta { }
    public class RequestedFiles : RequestModels.RequestedFiles { }
    public class ShipSuccess : RequestModels.ShipSuccess { }
    public class ShipFailure : RequestModels.ShipFailure { }
    public class ActionStatus : RequestModels.ActionStatus { }
}
