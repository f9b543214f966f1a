using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using NLog;

namespace RALDATIA.Monitors.Generic
{
    /// <summary>
    /// Lists the attached monitors (Windows PnP devices of class Monitor). The list is cached until
    /// ClearCache, which the agent calls when a monitor is plugged.
    /// </summary>
    public static class MonitorManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private static MonitorInfo[] _cache;

        public static void ClearCache()
        {
            _cache = null;
        }

        public static Task<MonitorInfo[]> EnumerateMonitorsAsync(bool useCache)
        {
            return Task.Run(() => EnumerateMonitors(useCache));
        }

        public static MonitorInfo[] EnumerateMonitors(bool useCache)
        {
            if (useCache && _cache != null)
            {
                return _cache;
            }

            var monitors = new List<MonitorInfo>();

            // Other systems list no monitors.
            if (OperatingSystem.IsWindows())
            {
                try
                {
                    using var searcher = new ManagementObjectSearcher("SELECT Name, PNPDeviceID FROM Win32_PnPEntity WHERE PNPClass = 'Monitor'");
                    foreach (var monitor in searcher.Get())
                    {
                        monitors.Add(new MonitorInfo
                        {
                            Description = monitor["Name"] as string,
                            DeviceInstanceId = monitor["PNPDeviceID"] as string
                        });
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e, $"Enumerate monitors error. Message: {e.Message}");
                }
            }

            _cache = monitors.ToArray();

            return _cache;
        }
    }
}
