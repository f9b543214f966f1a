/*
 * Exposes one GET endpoint that scans a document on the scanner named by the optional instance
 * name and returns the ScannedDocumentDto produced by the device.
 */
using System.Threading.Tasks;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Devices.Shared.Models;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class DocumentScannersController : ControllerBase
    {
        private readonly IDeviceManager _deviceManager;

        public DocumentScannersController(
            IDeviceManager deviceManager)
        {
            _deviceManager = deviceManager;
        }

        [HttpGet("scan")]
        public async Task<ScannedDocumentDto> Scan(string instanceName = null)
        {
            var device = _deviceManager.GetDocumentScanner(instanceName);

            // A missing scanner raises DeviceNotFoundException. Unlike the other device calls in
            // these controllers, the scan result is returned directly without a success check.
            DeviceNotFoundException.ThrowIfNull(device, DeviceFunctionalClass.DocumentScanner, instanceName);
            var res = await device.Scan();
            return res;
        }
    }
}
