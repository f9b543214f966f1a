/*
 * Exposes HTTP endpoints that read or set a monitor's brightness and switch it on or off, with the
 * monitor chosen by an optional instance name. Every action runs in the same order: look up the
 * device, throw DeviceNotFoundException if the lookup returns null, call the device synchronously,
 * then turn an unsuccessful result into a DeviceOperationException.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;
using RALDATIA.Devices.Shared.Exceptions;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class MonitorsController(IDeviceManager deviceManager) : ControllerBase
    {
        private readonly IDeviceManager _deviceManager = deviceManager;

        [HttpGet("brightness")]
        public int GetBrightness(string instanceName = null)
        {
            var monitor = _deviceManager.GetMonitor(instanceName);
            // The null check must come before any device call; without it, a missing monitor would
            // surface as a NullReferenceException instead of a not-found error that names the
            // instance.
            DeviceNotFoundException.ThrowIfNull(monitor, DeviceFunctionalClass.Monitor, instanceName);

            var result = monitor.GetBrightness();
            DeviceOperationException.ThrowIfNotSuccessful(result);

            // Data is read only after the success check, so a failed read never returns a
            // meaningless brightness value.
            return result.Data;
        }

        [HttpPut("brightness")]
        public void SetBrightness(int value, string instanceName = null)
        {
            var monitor = _deviceManager.GetMonitor(instanceName);
            DeviceNotFoundException.ThrowIfNull(monitor, DeviceFunctionalClass.Monitor, instanceName);

            var result = monitor.SetBrightness(value);
            DeviceOperationException.ThrowIfNotSuccessful(result);
        }

        [HttpPost("poweroff")]
        public void PowerOff(string instanceName = null)
        {
            var monitor = _deviceManager.GetMonitor(instanceName);
            DeviceNotFoundException.ThrowIfNull(monitor, DeviceFunctionalClass.Monitor, instanceName);

            var result = monitor.PowerOff();
            DeviceOperationException.ThrowIfNotSuccessful(result);
        }

        [HttpPost("poweron")]
        public void PowerOn(string instanceName = null)
        {
            var monitor = _deviceManager.GetMonitor(instanceName);
            DeviceNotFoundException.ThrowIfNull(monitor, DeviceFunctionalClass.Monitor, instanceName);

            var result = monitor.PowerOn();
            DeviceOperationException.ThrowIfNotSuccessful(result);
        }
    }
}
