/*
 * Reads weighing terminals over HTTP, giving either the current weight as a long or a
 * StableWeight. Both actions resolve the terminal by an optional instance name. They throw
 * DeviceNotFoundException when it is missing and DeviceOperationException on a failed device call,
 * then return the result's Data.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Extensions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Devices.Shared.Models;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers;

[Route("api/[controller]")]
[ApiController]
public class WeighingTerminalsController : ControllerBase
{
    private readonly IDeviceManager _deviceManager;

    public WeighingTerminalsController(IDeviceManager deviceManager)
    {
        _deviceManager = deviceManager;
    }

    [HttpGet("weight")]
    public async Task<long> GetWeight(string? instanceName = null)
    {
        var device = _deviceManager.GetWeighingTerminal(instanceName);
        DeviceNotFoundException.ThrowIfNull(device, DeviceFunctionalClass.WeightMeasuringDevice, instanceName);

        var res = await device.GetWeight();
        DeviceOperationException.ThrowIfNotSuccessful(res);

        return res.Data;
    }

    [HttpGet("stable-weight")]
    public async Task<StableWeight> GetStableWeigh(string? instanceName = null)
    {
        var device = _deviceManager.GetWeighingTerminal(instanceName);
        DeviceNotFoundException.ThrowIfNull(device, DeviceFunctionalClass.WeightMeasuringDevice, instanceName);

        // The stable reading comes from its own device call, not from repeated GetWeight calls
        // here.
        var res = await device.GetStableWeight();
        DeviceOperationException.ThrowIfNotSuccessful(res);

        return res.Data;
    }
}
