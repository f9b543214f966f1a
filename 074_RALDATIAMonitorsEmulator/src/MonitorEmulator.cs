/*
 * Emulates a monitor in memory: power state and brightness live in fields that the control methods
 * change and IsPowerOn and GetBrightness read back. The startup check always succeeds. PowerOn and
 * PowerOff first update the in-memory flag. When Options.PowerRealMonitors is set, they also call
 * WindowsMonitorHelper and return its result.
 */
using System.Threading.Tasks;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using NLog;

namespace RALDATIA.Monitors.Emulator
{
    public class MonitorEmulator : Monitor<Options>
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Starts true, so the monitor reports powered on before any PowerOn call.
        /// </summary>
        private bool _isOn = true;
        private int _brightness = 100;

        public override string ManufacturerName => "Emulator";
        public override string ModelName { get; } = "Monitor";

        #region State

        public override bool IsPowerOn => _isOn;

        /// <summary>
        /// Always reports not sleeping.
        /// </summary>
        public override bool IsSleepingState => false;

        #endregion

        #region Initialize

        protected override Task<DeviceOperationResult> CheckInt()
        {
            return Task.FromResult(new DeviceOperationResult(true));
        }

        #endregion

        #region Control methods

        public override DeviceOperationResult SetBrightness(int value)
        {
            _logger.Trace($"Set brightness: {value}.");

            // Any int, including negatives or values above 100, is stored as is and returned by
            // GetBrightness.
            _brightness = value;

            return new DeviceOperationResult(true);
        }
        public override DeviceOperationResult<int> GetBrightness()
        {
            _logger.Trace($"Get brightness: {_brightness}.");

            return new DeviceOperationResult<int>(_brightness);
        }

        public override DeviceOperationResult PowerOn()
        {
            _logger.Trace($"Power on. Real monitor: {Options.PowerRealMonitors}.");

            // Set before the helper call, so IsPowerOn reports on even if the returned result is a
            // failure.
            _isOn = true;

            return Options.PowerRealMonitors ? WindowsMonitorHelper.PowerOn() : new DeviceOperationResult(true);
        }

        public override DeviceOperationResult PowerOff()
        {
            _logger.Trace($"Power off. Real monitor: {Options.PowerRealMonitors}.");

            _isOn = false;

            return Options.PowerRealMonitors ? WindowsMonitorHelper.PowerOff() : new DeviceOperationResult(true);
        }

        #endregion
    }
}
