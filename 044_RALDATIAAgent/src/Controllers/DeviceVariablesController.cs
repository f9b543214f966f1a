/*
 * Returns the device variables held by the device info provider as a DeviceVariablesDto whose
 * Total is the length of the variables array.
 */
using RALDATIA.Agent.GalraNoClient.Dtos;
using RALDATIA.Agent.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers;

[Route("api/[controller]")]
[ApiController]
public class DeviceVariablesController : ControllerBase
{
    private readonly IDeviceInfoProvider _deviceInfoProvider;

    public DeviceVariablesController(IDeviceInfoProvider deviceInfoProvider)
    {
        _deviceInfoProvider = deviceInfoProvider;
    }

    [HttpGet]
    public DeviceVariablesDto GetDeviceVariablesAsync()
    {
        // DeviceVariables is read twice, once for Items and once for its Length; an array of 3
        // items gives Total 3.
        return new DeviceVariablesDto()
        {
            Items = _deviceInfoProvider.DeviceVariables,
            Total = _deviceInfoProvider.DeviceVariables.Length
        };
    }
}
