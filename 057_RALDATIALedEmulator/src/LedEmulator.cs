/*
 * Emulates an LED device with no hardware: the health check reports success, and each on or off
 * request is traced through NLog and then passed unchanged to the LedDevice base logic.
 */
using System.Threading.Tasks;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using NLog;

namespace RALDATIA.Led.Emulator
{
	public class LedEmulator : LedDevice<Options>
	{
		private readonly Logger _logger = LogManager.GetCurrentClassLogger();

		#region Overrides of DeviceBase

		public override string ManufacturerName { get { return "Emulator"; } }

		public override string ModelName { get { return "Led"; } }

		#endregion


		#region Overrides of LedDevice

		/// <summary>
		/// Read from Options on each access, so it follows the configured PortsCount.
		/// </summary>
		protected override int PortsCount { get { return Options.PortsCount; } }

		#endregion

		#region Overrides of DeviceBase

		protected override Task<DeviceOperationResult> CheckInt()
		{
			// Success flag true, with null details and the default fail reason, so the emulator
			// never reports a fault.
			return Task.FromResult(new DeviceOperationResult(true, null, null, default(DeviceOperationFailReason)));
		}

		#endregion

		#region Overrides of LightDeviceBase

		public override Task<DeviceOperationResult> On(int number)
		{
			_logger.Trace($"On. Port: {number}");
			// Only traces the port; the base implementation decides what switching on does.
			return base.On(number);
		}

		#endregion

		#region Overrides of LedDevice

		protected override Task<DeviceOperationResult> OnImplementation(int number, System.Drawing.Color color)
		{
			_logger.Trace($"On. Port: {number}. Color: {color}");
			return base.OnImplementation(number, color);
		}

		#endregion

		#region Overrides of LightDeviceBase

		protected override Task<DeviceOperationResult> OffImplementation(int number)
		{
			_logger.Trace($"Off. Port: {number}");
			return base.OffImplementation(number);
		}

		#endregion
	}
}
