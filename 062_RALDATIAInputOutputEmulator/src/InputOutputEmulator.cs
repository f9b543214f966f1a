using RALDATIA.Common;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using NLog;
using System.Threading.Tasks;

namespace RALDATIA.InputOutput.Emulator
{
    /// <summary>
    /// Emultaor of input/output device.
    /// Inputs report the value of InputChannel0 (implicit state is 'false')
    /// Outputs state reports the last value set
    /// </summary>
    public class InputOutputEmulator : Devices.Common.Devices.InputOutput<Options>, IInputOutputEmulator
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public InputOutputEmulator() : base()
        {
        }

        private bool _inputChannel0;

        /// <summary>Input channel</summary>
        public bool InputChannel0
        {
            get => _inputChannel0;
            // SetProperty raises change notification, so bound views see a test toggling the
            // simulated input.
            set => SetProperty(ref _inputChannel0, value);
        }


        /// <summary>
        /// Reports name of manufacturer.
        /// </summary>
        public override string ManufacturerName => "Emulator";

        /// <summary>
        /// Reports device model.
        /// </summary>
        public override string ModelName => "Input Output";


        protected override Task<DeviceOperationResult> CheckInt()
        {
            // The emulator has no hardware to probe, so the check always succeeds.
            return Task.FromResult(new DeviceOperationResult(true));
        }

        /// <summary>
        /// Sets output state (on/off)
        /// </summary>
        /// <param name="channel">Output index</param>
        /// <param name="on">New state</param>
        public override Task<DeviceOperationResult> Output(byte channel, bool on)
        {
            // Every channel index writes the same field, so the state kept is that of the most
            // recent call on any channel, whatever its number.
            LastOutputChannel0 = on;
            _logger.Info($"Output channel: {channel}, on: {on}");
            return Task.FromResult(new DeviceOperationResult(true));
        }

        /// <summary>
        /// Reads state of the input
        /// </summary>
        /// <param name="channel">Input index</param>
        /// <returns></returns>
        public override Task<DeviceOperationResult<bool>> GetInput(byte channel)
        {
            // The channel index is ignored; every input reports InputChannel0, which stays false
            // until a test sets it.
            return Task.FromResult(new DeviceOperationResult<bool>(InputChannel0, true));
        }

        /// <summary>
        /// Explicit implementation exposes the last output state only through the emulator
        /// interface, letting tests read it.
        /// </summary>
        bool IInputOutputEmulator.LastOutputChannel0
        {
            get => LastOutputChannel0;
        }
    }
}
