/*
 * Maps card-collector commands onto HTTP endpoints: moving a card out or in, enabling and
 * disabling. Each action finds the collector by an optional instance name through the device
 * manager and awaits the device operation. An unsuccessful result becomes a
 * DeviceOperationException, so a request that returns normally means the device reported success.
 */
using System.Threading.Tasks;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class CardCollectorsController : ControllerBase
    {
        private readonly IDeviceManager _deviceManager;

        public CardCollectorsController(
            IDeviceManager deviceManager)
        {
            _deviceManager = deviceManager;
        }

        [HttpGet("take-card-out")]
        public async Task TakeCardOut(string instanceName = null)
        {
            // instanceName comes from the query string and may be null; GetCardCollector decides
            // how a null name is resolved.
            var device = _deviceManager.GetCardCollector(instanceName);
            var res = await device.TakeCardOut();
            DeviceOperationException.ThrowIfNotSuccessful(res);
        }

        [HttpGet("take-card-in")]
        public async Task TakeCardIn(string instanceName = null)
        {
            var device = _deviceManager.GetCardCollector(instanceName);
            var res = await device.TakeCardIn();
            DeviceOperationException.ThrowIfNotSuccessful(res);
        }

        /// <summary>
        /// Enable and Disable are bound to PUT while the card movements are bound to GET, so
        /// clients must use those verbs.
        /// </summary>
        [HttpPut("enable")]
        public async Task Enable(string instanceName = null)
        {
            var device = _deviceManager.GetCardCollector(instanceName);
            var res = await device.Enable();
            DeviceOperationException.ThrowIfNotSuccessful(res);
        }

        [HttpPut("disable")]
        public async Task Disable(string instanceName = null)
        {
            var device = _deviceManager.GetCardCollector(instanceName);
            var res = await device.Disable();
            DeviceOperationException.ThrowIfNotSuccessful(res);
        }
    }
}
