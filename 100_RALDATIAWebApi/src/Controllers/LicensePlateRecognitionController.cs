/*
 * Returns the last license plate held by the recognition device picked by instance name. With no
 * name given, null is passed to the device manager.
 */
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Devices.Shared.Extensions;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class LicensePlateRecognitionController(IDeviceManager deviceManager) : ControllerBase
    {
        private readonly IDeviceManager _deviceManager = deviceManager;

        [HttpGet("last-license-plate")]
        public LastLicensePlateDto? GetLastLicensePlate(string? instanceName = null)
        {
            var recognition = _deviceManager.GetLicensePlateRecognition(instanceName);
            // A new DTO is built on every call, even though the return type allows null.
            return new LastLicensePlateDto
            {
                LicensePlate = recognition.LastLicensePlate
            };
        }
    }
}
