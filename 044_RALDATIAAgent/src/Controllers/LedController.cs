/*
 * Switches LEDs on a device chosen by optional instance name: one port on, one port off, or all
 * ports off. Each action turns an unsuccessful device result into a DeviceOperationException.
 */
using System.Threading.Tasks;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class LedController : ControllerBase
    {
        private readonly IDeviceManager _deviceManager;

        public LedController(IDeviceManager deviceManager)
        {
            _deviceManager = deviceManager;
        }

        [HttpPost("on")]
        public async Task On([FromBody] LedOnRequestDto data, string instanceName = null)
        {
            var device = _deviceManager.GetLed(instanceName);
            // A null or empty Color selects the overload that takes only the port number, and
            // Blink is ignored in that case. With a color set, for example PortNumber 2, the port,
            // the color and the Blink flag are all passed.
            var res = string.IsNullOrEmpty(data.Color)
                ? await device.On(data.PortNumber)
                : await device.On(data.PortNumber, data.Color, data.Blink);

            DeviceOperationException.ThrowIfNotSuccessful(res);
        }

        [HttpPost("off")]
        public async Task Off([FromBody] LedOffRequestDto data, string instanceName = null)
        {
            var device = _deviceManager.GetLed(instanceName);
            var res = await device.Off(data.PortNumber);
            DeviceOperationException.ThrowIfNotSuccessful(res);
        }

        [HttpPost("off-all")]
        public async Task OffAll(string instanceName = null)
        {
            var device = _deviceManager.GetLed(instanceName);
            var res = await device.OffAll();
            DeviceOperationException.ThrowIfNotSuccessful(res);
        }
    }
}
