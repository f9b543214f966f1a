/*
 * Emulates an LED display without hardware. A MEF-exported type descriptor links a fixed GUID to
 * the emulator, which logs each display request and reports success.
 */
using NLog;
using RALDATIA.Devices.Common.Devices;

using RALDATIA.Devices.Shared;
using System.Threading.Tasks;
using RALDATIA.Devices.Shared.Interfaces;
using System;
using System.ComponentModel.Composition;


namespace RALDATIA.LedDisplay.Emulator
{
    [Export(typeof(IDeviceType))]
    public class LedDisplayEmulatorType : IDeviceType
    {
        /// <summary>
        /// Fixed identifier for this device type.
        /// </summary>
        public Guid Id { get; } = Guid.Parse("00000000-7B62-48BB-A09A-6A00FB1C0018");

        public Type Type => typeof(LedDisplayEmulator);
    }

    
    public class LedDisplayEmulator: LedDisplayDevice<Options>
    {
        readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public override string ManufacturerName => "Emulator";
        public override string ModelName => "LedDisplay";
        
        /// <summary>
        /// The emulator has nothing to probe, so the check succeeds every time.
        /// </summary>
        protected override Task<DeviceOperationResult> CheckInt()
        {
            return Task.FromResult(new DeviceOperationResult(true));
        }

        protected override Task<DeviceOperationResult> DisplayImplementation(string[] lines)
        {
            // Three lines "A", "B", "C" are logged as "Display: A, B, C".
            _logger.Info("Display: {0}", string.Join(", ", lines));

            return Task.FromResult(new DeviceOperationResult(true));
        }
    }

    /// <summary>
    /// Adds no settings beyond the base LED display options.
    /// </summary>
    public class Options : LedDisplayOptions
    {
    }   
}
