/*
 * Reports details about the host and the installed software. These are the time zone, a readable
 * Windows version string built from the registry (and WMI for newer builds), the local IPv4
 * address used for outbound traffic, and the versions of this application and of the watchdog
 * executable. The watchdog lookups read its setup folder through NEXTRegistry and return null when
 * the key or file is absent. Each member queries the system on every call.
 */
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.Win32;
using RALDATIA.Common;

namespace RALDATIA.Services.Helpers
{
    public static class SystemInfoHelper
    {
        private const string WatchDogSetupPathValueKey = "SetupPath";

        /// <summary>
        /// Gets the local time zone.
        /// </summary>
        public static string TimeZone => TimeZoneInfo.Local.Id;

        /// <summary>
        /// Gets the operating system.
        /// </summary>
        public static string OperationSystem
        {
            get
            {
                // Every registry value is optional: a missing key or value leaves that part null,
                // the string is built from what remains, and the result can be empty.
                RegistryKey? registry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
                string architecture = Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit";

                string? productName = registry?.GetValue("ProductName")?.ToString();
                string? csdVersion = registry?.GetValue("CSDVersion")?.ToString();
                string? currentBuild = registry?.GetValue("CurrentBuild")?.ToString();
                string? releaseId = registry?.GetValue("ReleaseId")?.ToString();
                string? ubr = registry?.GetValue("UBR")?.ToString();

                string windowsName = ResolveWindowsName(currentBuild, productName);

                // For example, ProductName "Windows 10 Pro", CurrentBuild "19045" and UBR "3803"
                // on a 64-bit system without ReleaseId or CSDVersion give "Windows 10 Pro 64-bit
                // (build 19045.3803)"; a CSDVersion, when present, follows the name.
                string os = string.Empty;
                if (!string.IsNullOrEmpty(windowsName))
                {
                    os += windowsName + (!string.IsNullOrEmpty(csdVersion) ? " " + csdVersion : string.Empty) + " " + architecture;
                }

                if (!string.IsNullOrEmpty(releaseId))
                {
                    os += " " + releaseId;
                }

                if (!string.IsNullOrEmpty(currentBuild))
                {
                    os += " (build " + currentBuild;
                    if (!string.IsNullOrEmpty(ubr))
                    {
                        os += "." + ubr + ")";
                    }
                    else
                    {
                        os += ")";
                    }
                }

                return os;
            }
        }

        /// <summary>
        /// Builds strictly above 22000 take their name from the WMI Win32_OperatingSystem Caption
        /// with "Microsoft " removed. They fall back to "Windows 11" when WMI fails or gives no
        /// caption. Other builds, or a build that does not parse, use ProductName, which may be
        /// null.
        /// </summary>
        private static string ResolveWindowsName(string? currentBuild, string? productName)
        {
            if (int.TryParse(currentBuild, out int buildNumber) && buildNumber > 22000)
            {
                string? win11Caption = null;
                try
                {
                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
                    {
                        foreach (ManagementBaseObject os in searcher.Get())
                        {
                            win11Caption = os.Properties["Caption"].Value?.ToString();
                            if (!string.IsNullOrEmpty(win11Caption))
                            {
                                win11Caption = win11Caption.Replace("Microsoft ", "", StringComparison.InvariantCultureIgnoreCase);
                                break;
                            }
                        }
                    }
                }
                catch
                {
                    // ignored
                }

                return !string.IsNullOrEmpty(win11Caption) ? win11Caption! : "Windows 11";
            }

            return productName!;
        }

        /// <summary>
        /// Gets the IP address.
        /// </summary>
        public static string? GetIpAddress()
        {
            // Connecting a UDP socket sends no packets; it only makes the OS pick the local
            // interface it would route through toward that public address, whose IPv4 address is
            // returned. Any failure, such as having no route, yields null.
            try
            {
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP))
                {
                    socket.Connect("8.8.8.8", 65530);
                    IPEndPoint? endPoint = socket.LocalEndPoint as IPEndPoint;
                    return endPoint?.Address.ToString();
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Gets the current version of player.
        /// </summary>
        public static string PlayerVersion => Assembly.GetEntryAssembly()!.GetName().Version!.ToString();

        /// <summary>
        /// Gets the current version of watcher.
        /// </summary>
        public static string? GetWatcherVersion()
        {
            // Returns the FileVersion of the watchdog executable inside the setup folder, or null
            // when the folder is unknown or the file is not there.
            string? folder = GetWatcherSetupPath();
            if (!string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(folder!, InternalConstants.ApplicationWatchdogExeName);
                if (File.Exists(folder))
                {
                    var versionInfo = FileVersionInfo.GetVersionInfo(folder);
                    return versionInfo.FileVersion;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the watcher setup path.
        /// </summary>
        public static string? GetWatcherSetupPath()
        {
            // Reads the setup path only when the watchdog key exists; the value itself can still
            // be missing, which also gives null.
            if (NEXTRegistry.WatchdogKeyExists)
            {
                return NEXTRegistry.WatchdogSettingsR.GetValue(WatchDogSetupPathValueKey)?.ToString();
            }

            return null;
        }
    }
}
