/*
 * Exposes IDeviceManager's barcode scanners over HTTP: reading a code, reporting a scanner's
 * state, and driving emulated scanners. Every action looks up the scanner by instance name on each
 * request. The two emulation endpoints work only when that scanner implements
 * IBarcodeScannerEmulator: PUT stores the code to be read, and POST fires the emulator's read
 * command.
 */
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Extensions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class BarcodeScannersController(IDeviceManager deviceManager) : ControllerBase
    {
        private readonly IDeviceManager _deviceManager = deviceManager;

        [HttpGet]
        public async Task<string?> ReadBarcode(string? instanceName)
        {
            var scanner = _deviceManager.GetBarcodeScanner(instanceName);
            var result = await scanner.ReadBarcode();
            // A failed read throws DeviceOperationException, so Data is returned only for a
            // successful read.
            DeviceOperationException.ThrowIfNotSuccessful(result);
            return result.Data;
        }

        [HttpPut("emulation/{instanceName}/code")]
        public void SetEmulationCode(string instanceName, [FromBody] string code)
        {
            var barcodeScannerEmulator = _deviceManager.GetBarcodeScanner(instanceName) as IBarcodeScannerEmulator;
            // The as-cast yields null for a scanner that is not an emulator, and that null is
            // reported as a missing device.
            DeviceNotFoundException.ThrowIfNull(barcodeScannerEmulator, DeviceFunctionalClass.BarcodeScanner, "Default");
            barcodeScannerEmulator!.ReadCode = code;
        }

        [HttpPost("emulation/{instanceName}/read")]
        public void ExecuteReadEmulationCode(string instanceName)
        {
            var barcodeScannerEmulator = _deviceManager.GetBarcodeScanner(instanceName) as IBarcodeScannerEmulator;
            DeviceNotFoundException.ThrowIfNull(barcodeScannerEmulator, DeviceFunctionalClass.BarcodeScanner, "Default");
            // Runs the emulator's Read command, passing this controller as the command parameter.
            barcodeScannerEmulator!.Read.Execute(this);
        }

        [HttpGet("{instanceName}/status")]
        public Task<DeviceStatusDto> GetScannerStatus(string instanceName)
        {
            var scanner = _deviceManager.GetBarcodeScanner(instanceName);

            // Nothing is awaited, so Task.FromResult wraps the DTO, and DeviceStateMapper
            // collapses the state to Operational or Error.
            return Task.FromResult(new DeviceStatusDto()
            {
                InstanceName = scanner.InstanceName,
                DeviceStatus = DeviceStateMapper.Map(scanner.State)
            });
        }
    }
}
