/*
 * Contract to update device hardware, start or restart the device manager service, and wait for
 * devices to load, with the timeout given in seconds.
 */
using GalraNo.DeviceManagement.Abstractions.Models;
using System.Threading.Tasks;

namespace RALDATIA.Services
{
	public interface IHardwareService
	{
		bool DevicesLoaded { get; }

		Task<bool?> UpdateDeviceHardware();
		Task StartDeviceManagerService();
		Task ReStartDeviceManagerService();
		Task<bool> WaitForDevicesLoaded(int timeoutSeconds);
		Task<DeviceHardwareDto[]> GetResetDeviceMonitors();
	}
}
