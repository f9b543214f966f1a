/*
 * Holds token settings: the login URL, a form payload factory, an optional client, and the refresh
 * URL with its payload builder.
 */
using System.Net.Http;

namespace RALDATIA.Integrations.Common;

public class Options
{
    public string AuthUrl { get; set; } = string.Empty;
    public Func<KeyValuePair<string, string>[]>? GetLoginPayload { get; set; } = null;
    public HttpClient? AuthClient { get; set; } = null;

    public string? RefreshUrl { get; set; }
    public Func<string, Task<string>>? GetRefreshPayload { get; set; }
}
