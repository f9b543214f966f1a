/*
 * Serves RFID readers over HTTP. It reads a code, sets the code of an emulated reader, and reports
 * a reader's state as a DeviceStatusDto. Each action looks up the reader through IDeviceManager by
 * instance name.
 */
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers;

[Route("api/[controller]")]
[ApiController]
public class RfidReaderController : ControllerBase
{
    private readonly IDeviceManager _deviceManager;

    public RfidReaderController(IDeviceManager deviceManager)
    {
        _deviceManager = deviceManager;
    }

    [HttpGet]
    public async Task<string?> ReadCode(string? instanceName = null)
    {
        var reader = _deviceManager.GetRfidReader(instanceName);
        DeviceNotFoundException.ThrowIfNull(reader, DeviceFunctionalClass.RfidReader, "Default");

        var result = await reader.Read();
        // A failed read is thrown as DeviceOperationException; a successful one may still carry a
        // null Data.
        DeviceOperationException.ThrowIfNotSuccessful(result);

        return result.Data;
    }

    [HttpPut("emulation/{instanceName}/code")]
    public ActionResult SetEmulationCode(string instanceName, [FromBody] string code)
    {
        // The type pattern also rejects a null lookup result. An unknown name and a reader that is
        // not an IRfidReaderEmulator both get 400.
        if (_deviceManager.GetRfidReader(instanceName) is not IRfidReaderEmulator emulator)
        {
            return BadRequest();
        }

        emulator.SetCode(code);
        return Ok();
    }

    [HttpGet("{instanceName}/status")]
    public Task<DeviceStatusDto> GetScannerStatus(string instanceName)
    {
        var reader = _deviceManager.GetRfidReader(instanceName);

        // The status is built synchronously and wrapped by Task.FromResult; DeviceStateMapper.Map
        // converts the reader's State.
        return Task.FromResult(new DeviceStatusDto()
        {
            InstanceName = reader.InstanceName,
            DeviceStatus = DeviceStateMapper.Map(reader.State)
        });
    }
}
