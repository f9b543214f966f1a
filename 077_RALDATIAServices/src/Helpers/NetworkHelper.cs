/*
 * Derives the API's network settings from application settings and the host's network state: HTTPS
 * port, whether HTTPS and remote access are on, the bind address, a URL rewritten for a caller's
 * host, and the names a certificate must cover. Enabling remote access both forces HTTPS and
 * widens binding from loopback to all interfaces. GetCertificateSanNames supplies
 * CertificateHelper.EnsureCertificate, and its host lookup failures are logged and skipped, not
 * thrown.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using RALDATIA.Common;
using NLog;

namespace RALDATIA.Services.Helpers
{
    public static class NetworkHelper
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static int GetPortForHttps(string url)
        {
            try
            {
                Uri appUri = new Uri(url);

                if (appUri.Port == 8000)
                {
                    Logger.Warn(
                        "API port is equal to Discovery port. It will be changed to 8001");
                    return 8001;
                }

                return appUri.Port;
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "Error parse url: " + url);
            }

            return 8001;
        }

        public static bool IsRemoteAccessEnabled(IAppSettingsProvider appSettingsProvider)
        {
            return appSettingsProvider.GetValueOrDefault("Api.RemoteAccess.Enabled", false);
        }

        /// <summary>
        /// Api.UseHttps wins when set; otherwise HTTPS follows Api.RemoteAccess.Enabled, with a
        /// warning that it overrode the disabled setting.
        /// </summary>
        public static bool GetUseHttps(IAppSettingsProvider appSettingsProvider)
        {
            if (appSettingsProvider.GetValueOrDefault("Api.UseHttps", false))
            {
                return true;
            }

            if (!IsRemoteAccessEnabled(appSettingsProvider))
            {
                return false;
            }

            Logger.Warn("Api.RemoteAccess.Enabled is enabled, so HTTPS is used even though Api.UseHttps is disabled.");
            return true;
        }

        /// <summary>
        /// IPAddress.Any listens on every interface; Loopback limits the API to this machine.
        /// </summary>
        public static IPAddress GetApiBindAddress(IAppSettingsProvider appSettingsProvider)
        {
            return IsRemoteAccessEnabled(appSettingsProvider) ? IPAddress.Any : IPAddress.Loopback;
        }

        public static string GetUrlForCaller(string applicationUrl, string callerHost)
        {
            string host = callerHost?.Trim('[', ']');
            if (string.IsNullOrEmpty(applicationUrl) || string.IsNullOrEmpty(host))
            {
                return applicationUrl;
            }

            // Loopback callers reach the application URL unchanged.
            bool isLoopback = string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                              || (IPAddress.TryParse(host, out IPAddress ip) && IPAddress.IsLoopback(ip));

            if (isLoopback)
            {
                return applicationUrl;
            }

            try
            {
                UriBuilder url = new UriBuilder(applicationUrl)
                {
                    Host = host
                };

                return url.Uri.ToString().TrimEnd('/');
            }
            catch (UriFormatException ex)
            {
                Logger.Error(ex, "Error parse url: " + applicationUrl);
                return applicationUrl;
            }
        }

        /// <summary>
        /// Always starts with localhost and both loopback addresses. It then adds the short host
        /// name, the resolver's fully qualified name, and the addresses of interfaces that are up,
        /// excluding loopback and IPv6 link-local. Last come the extra entries from settings.
        /// Duplicate names are removed case-insensitively, so HOST and host collapse to the first
        /// one seen.
        /// </summary>
        public static (List<string> DnsNames, List<IPAddress> IpAddresses) GetCertificateSanNames(IAppSettingsProvider appSettingsProvider)
        {
            List<string> dnsNames = new List<string> { "localhost" };
            List<IPAddress> ipAddresses = new List<IPAddress> { IPAddress.Loopback, IPAddress.IPv6Loopback };

            try
            {
                dnsNames.Add(Dns.GetHostName());
            }
            catch (Exception exception)
            {
                Logger.Warn(exception, "Unable to get the host name for the certificate.");
            }

            try
            {
                dnsNames.Add(Dns.GetHostEntry(string.Empty).HostName);
            }
            catch (Exception exception)
            {
                Logger.Warn(exception, "Unable to get the fully qualified host name for the certificate.");
            }

            try
            {
                ipAddresses.AddRange(NetworkInterface.GetAllNetworkInterfaces()
                    .Where(x => x.OperationalStatus == OperationalStatus.Up)
                    .SelectMany(x => x.GetIPProperties().UnicastAddresses)
                    .Select(x => x.Address)
                    .Where(x => x.AddressFamily is AddressFamily.InterNetwork or AddressFamily.InterNetworkV6
                        && !IPAddress.IsLoopback(x) && !x.IsIPv6LinkLocal));
            }
            catch (Exception exception)
            {
                Logger.Warn(exception, "Unable to get the local IP addresses for the certificate.");
            }

            string? additional = appSettingsProvider.GetValueOrDefault("Api.Certificate.AdditionalDnsNames", string.Empty);
            foreach (string name in (additional ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                if (IPAddress.TryParse(name, out IPAddress? ip))
                {
                    ipAddresses.Add(ip!);
                }
                else
                {
                    dnsNames.Add(name);
                }
            }

            return (dnsNames.Distinct(StringComparer.OrdinalIgnoreCase).ToList(),
                ipAddresses.Distinct().ToList());
        }
    }
}
