/*
 * Gets and sets speaker volume over HTTP. Both actions resolve the speaker by an optional instance
 * name. They throw DeviceNotFoundException when none is found and DeviceOperationException when
 * the device call reports failure, so errors leave as exceptions.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers;

[Route("api/[controller]")]
[ApiController]
public class SpeakersController : ControllerBase
{
    private readonly IDeviceManager _deviceManager;

    public SpeakersController(IDeviceManager deviceManager)
    {
        _deviceManager = deviceManager;
    }

    [HttpGet("volume")]
    public int GetVolume(string? instanceName = null)
    {
        var device = _deviceManager.GetSpeaker(instanceName);
        DeviceNotFoundException.ThrowIfNull(device, DeviceFunctionalClass.Speaker, instanceName);

        var res = device.GetVolume();
        DeviceOperationException.ThrowIfNotSuccessful(res);

        return res.Data;
    }

    [HttpPut("volume")]
    public void SetVolume(int value, string? instanceName = null)
    {
        var device = _deviceManager.GetSpeaker(instanceName);
        DeviceNotFoundException.ThrowIfNull(device, DeviceFunctionalClass.Speaker, instanceName);

        // The value is passed on unchanged; any range check belongs to SetVolume.
        var res = device.SetVolume(value);
        DeviceOperationException.ThrowIfNotSuccessful(res);
    }
}
