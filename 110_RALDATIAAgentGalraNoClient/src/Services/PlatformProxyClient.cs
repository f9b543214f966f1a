/*
 * Supplies what is needed to forward requests to the platform: an on/off switch, the access token,
 * an allow-list of path prefixes, a headers timeout and a shared HTTP client. The client comes
 * from the injected factory on first access to HttpClient or BuildTargetUri. Its HttpClient
 * timeout is then disabled, and the wait limit is exposed separately as HeadersTimeout. Allowed
 * prefixes are read once at construction. The enabled flag and timeout are re-read from settings
 * on every access. Dispose releases the client only if it was ever created.
 */
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Common;

namespace RALDATIA.Agent.GalraNoClient.Services

{
    public class PlatformProxyClient : IPlatformProxyClient, IDisposable

    {
        /// <summary>
        /// Used when the timeout setting is missing, zero or negative.
        /// </summary>
        private const int DefaultTimeoutSec = 100;
        private static readonly string[] DefaultAllowedPrefixes =
        {
            "ereceptionist",
            "credentials-management",
            "user-management",
            "project-management",
            "file-storage",
            "device-management",
            "schedule-management",
            "way-finding",
            "roombooking"
        };

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly ICommunicationDataProvider _communicationDataProvider;
        private readonly Lazy<GalraNoBaseClient> _client;

        public PlatformProxyClient(IAppSettingsProvider appSettingsProvider, ICommunicationDataProvider communicationDataProvider, Func<GalraNoBaseClient> clientFactory)

        {
            _appSettingsProvider = appSettingsProvider;
            _communicationDataProvider = communicationDataProvider;
            // Lazy's default thread-safe mode runs the factory once even if several threads touch
            // the client at the same time.
            _client = new Lazy<GalraNoBaseClient>(
                () =>

                {
                    GalraNoBaseClient client = clientFactory();
                    client.GalraNoClient.HttpClient.Timeout = Timeout.InfiniteTimeSpan;
                    Logger.Trace($"Platform proxy forwards to '{client.GalraNoClient.BaseUrl}'.");
                    return client;
                }
            );
            AllowedPrefixes = ReadAllowedPrefixes(appSettingsProvider);
        }

        public bool IsEnabled

        {
            // Both conditions are evaluated on each read. Enabled defaults to true but still
            // requires online mode.
            get => _appSettingsProvider.GetValueOrDefault("Api.PlatformProxy.Enabled", true) && _communicationDataProvider.IsApplicationOnlineMode;
        }

        public string AccessToken

        {
            get => _communicationDataProvider.AccessToken;
        }

        public IReadOnlyCollection<string> AllowedPrefixes { get; }

        public TimeSpan HeadersTimeout

        {
            get

            {
                int configured = _appSettingsProvider.GetValueOrDefault("Api.PlatformProxy.TimeoutSec", DefaultTimeoutSec);
                // A configured 0 or -5 falls back to 100 seconds.
                return TimeSpan.FromSeconds(configured > 0 ? configured : DefaultTimeoutSec);
            }
        }

        public HttpClient HttpClient
        {
            get => _client.Value.GalraNoClient.HttpClient;
        }

        public Uri BuildTargetUri(string path, string queryString)

        {
            string baseUrl = _client.Value.GalraNoClient.BaseUrl.TrimEnd('/');
            // The base loses trailing slashes and the path loses leading slashes, so exactly one
            // slash joins them. A null path gives base plus "/". queryString is appended verbatim
            // and must carry its own "?".
            return new Uri(baseUrl + "/" + (path ?? string.Empty).TrimStart('/') + queryString);
        }

        public void Dispose()

        {
            // Checking IsValueCreated avoids building a client just to dispose it.
            if (_client.IsValueCreated)

            {
                _client.Value.Dispose();
            }
        }

        /// <summary>
        /// An empty or whitespace setting gives the built-in list, and "*" gives an empty
        /// collection. Any other value is split on commas or semicolons, with entries trimmed and
        /// blanks dropped. For example, " a ; ,b" yields "a" and "b". Case is kept as written.
        /// </summary>
        private static IReadOnlyCollection<string> ReadAllowedPrefixes(IAppSettingsProvider appSettingsProvider)

        {
            string configured = appSettingsProvider.GetValueOrDefault("Api.PlatformProxy.AllowedPrefixes", string.Empty);
            if (string.IsNullOrWhiteSpace(configured))

            {
                return DefaultAllowedPrefixes;
            }

            if (configured.Trim() == "*")

            {
                return Array.Empty<string>();
            }

            return configured
                .Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(prefix => prefix.Trim())
                .Where(prefix => prefix.Length > 0)
                .ToArray();
        }
    }
}
