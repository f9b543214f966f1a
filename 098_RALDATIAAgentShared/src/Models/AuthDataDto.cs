namespace RALDATIA.Agent.Shared.Models;

/// <summary>
/// The header a web page adds to call the platform as this device (e.g. "Authorization: Device token"),
/// and the platform address to call.
/// </summary>
public class AuthDataDto
{
    public string Key { get; set; }
    public string Schema { get; set; }
    public string Value { get; set; }
    public string PlatformBaseUrl { get; set; }
}
