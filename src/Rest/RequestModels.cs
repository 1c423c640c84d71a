/*
 * Plain property bags that SenderHubClient sends as the single argument of its hub calls. None of
 * them holds logic, and every property can be set freely, so nothing is validated before sending.
 */
using System.Collections.Generic;

namespace EvnoLia.RealTimeSupport.Rest.RequestModels
{
    public class InstallationMeta { public string Name { get; set; } }
    public class RequestedFiles { public IDictionary<string, string> Files { get; set; } }
    public class ShipSuccess { public string OrderId { get; set; } }
    public class ShipFailure { public string OrderId { get; set; } public string Reason { get; set; } }
    public class ActionStatus { public string Action { get; set; } public string Status { get; set; } }
    public class AppliedSettings { public IDictionary<string, object> Settings { get; set; } }
}
