using System;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Xml.Linq;
using RALDATIA.Common;
using RALDATIA.Devices.Common.Configuration;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using NLog;

namespace RALDATIA.Monitors.Generic
{
    /// <summary>
    /// An attached monitor: power through the system's monitor power message, brightness through
    /// WMI (root\wmi WmiMonitorBrightness), found by its device instance id.
    /// </summary>
    public class GenericMonitor : Monitor<Options>
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private bool _isOn = true;

        public override string ManufacturerName => "Generic";
        public override string ModelName => Options?.Name ?? "Monitor";

        public override bool IsPowerOn => _isOn;
        public override bool IsSleepingState => false;

        public static MonitorInfo[] EnumerateMonitors()
        {
            return MonitorManager.EnumerateMonitors(true);
        }

        public static XElement GetOptionsWithName(string name, string deviceInstanceId)
        {
            return XmlSerializator.SerializeToXElement(new Options { Name = name, DeviceInstanceId = deviceInstanceId });
        }

        public static string GetOptionsWithNameAsString(string name, string deviceInstanceId)
        {
            return GetOptionsWithName(name, deviceInstanceId).ToString();
        }

        public static bool TryParseOptions(string config, out Options options)
        {
            options = null;

            if (string.IsNullOrEmpty(config))
            {
                return false;
            }

            try
            {
                options = ConfigurationReader.Deserialize<Options>(config);
            }
            catch (Exception)
            {
                options = null;
            }

            return options != null;
        }

        /// <summary>
        /// The monitor must be attached now.
        /// </summary>
        protected override Task<DeviceOperationResult> CheckInt()
        {
            var attached = MonitorManager.EnumerateMonitors(true)
                .Any(x => string.Equals(x.DeviceInstanceId, Options?.DeviceInstanceId, StringComparison.InvariantCultureIgnoreCase));

            return Task.FromResult(attached
                ? new DeviceOperationResult(true)
                : new DeviceOperationResult(false, $"Monitor '{Options?.DeviceInstanceId}' is not attached.", DeviceOperationFailReason.NotFound));
        }

        public override DeviceOperationResult SetBrightness(int value)
        {
            try
            {
                foreach (ManagementObject method in BrightnessObjects("WmiMonitorBrightnessMethods"))
                {
                    method.InvokeMethod("WmiSetBrightness", new object[] { uint.MaxValue, (byte)value });
                    return new DeviceOperationResult(true);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Set brightness error. Message: {e.Message}");
            }

            return new DeviceOperationResult(false, "Brightness can not be set.", DeviceOperationFailReason.HardwareFail);
        }

        public override DeviceOperationResult<int> GetBrightness()
        {
            try
            {
                foreach (ManagementObject brightness in BrightnessObjects("WmiMonitorBrightness"))
                {
                    return new DeviceOperationResult<int>((byte)brightness["CurrentBrightness"]);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Get brightness error. Message: {e.Message}");
            }

            return new DeviceOperationResult<int>(0, false, "Brightness can not be read.");
        }

        public override DeviceOperationResult PowerOn()
        {
            _isOn = true;
            return WindowsMonitorHelper.PowerOn();
        }

        public override DeviceOperationResult PowerOff()
        {
            _isOn = false;
            return WindowsMonitorHelper.PowerOff();
        }

        /// <summary>
        /// WMI instance names are the device instance id followed by "_0".
        /// </summary>
        private ManagementObjectCollection BrightnessObjects(string className)
        {
            var instanceName = (Options?.DeviceInstanceId ?? string.Empty).Replace("\\", "\\\\");
            using var searcher = new ManagementObjectSearcher("root\\wmi", $"SELECT * FROM {className} WHERE InstanceName LIKE '{instanceName}%'");
            return searcher.Get();
        }
    }
}
