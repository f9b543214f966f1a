/*
 * Sends lines of text to an LED display through one PUT endpoint. The action is named SetVolume
 * but calls the device's Display with the request's Lines.
 */
using System.Threading.Tasks;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class LedDisplaysController : ControllerBase
    {
        private readonly IDeviceManager _deviceManager;

        public LedDisplaysController(IDeviceManager deviceManager)
        {
            _deviceManager = deviceManager;
        }

        [HttpPut("display")]
        public async Task SetVolume(DisplayRequest data, string instanceName = null)
        {
            var device = _deviceManager.GetLedDisplay(instanceName);

            // A missing display raises DeviceNotFoundException before Display is called, and an
            // unsuccessful result raises DeviceOperationException, so a normal return means the
            // device reported success.
            DeviceNotFoundException.ThrowIfNull(device, DeviceFunctionalClass.LedDisplay, instanceName);
            var res = await device.Display(data.Lines);
            DeviceOperationException.ThrowIfNotSuccessful(res);
        }
    }
}
