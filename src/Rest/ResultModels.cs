/*
 * A success flag and a message, returned by handlers of hub requests; the two subclasses only
 * rename it.
 */
namespace EvnoLia.RealTimeSupport.Rest.ResultModels
{
    public class RestResult { public bool Success { get; set; } public string Message { get; set; } }
    public class UnshipResult : RestResult { }
    public class SettingsPushResult : RestResult { }
}
