/*
 * Exposes proximity sensors over HTTP. A GET reads whether an object is nearby, optionally polling
 * until one appears, and a POST replaces a sensor's processing options. Both look up the sensor
 * through IDeviceManager by an optional instance name.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers;

[Route("api/[controller]")]
[ApiController]
public class ProximitySensorsController : ControllerBase
{
    private readonly IDeviceManager _deviceManager;

    public ProximitySensorsController(IDeviceManager deviceManager)
    {
        _deviceManager = deviceManager;
    }

    [HttpGet]
    public async Task<IActionResult> IsObjectNearbyPresent(string? instanceName = null, bool waitForPresent = true, int waitSeconds = 10)
    {
        var proximitySensor = _deviceManager.GetProximitySensor(instanceName);

        // The wait is capped at 60 seconds: 10 gives 10 s, 120 gives 60 s. A zero or negative
        // value still reads once, because the loop tests its deadline after the body.
        var stopAtTime = DateTime.Now.AddSeconds(waitSeconds < 60 ? waitSeconds : 60);

        do
        {
            var result = await proximitySensor.GetObjectNearbyPresent();
            DeviceOperationException.ThrowIfNotSuccessful(result);

            // Without waitForPresent the first reading is returned as it is; with it, only a true
            // reading ends the loop early.
            if (waitForPresent == false || result.Data == true)
                return Ok(result.Data);

            Thread.Sleep(100);
        } while (DateTime.Now < stopAtTime);

        return Ok(false);
    }

    [HttpPost("processingOptions")]
    public IActionResult SetProcessingOptions(ProximityProcessingOptions processingOptions, string? instanceName = null)
    {
        var proximitySensor = _deviceManager.GetProximitySensor(instanceName);
        proximitySensor.ProcessingOptions = processingOptions;

        return NoContent();
    }
}
