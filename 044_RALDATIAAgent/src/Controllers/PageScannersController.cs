/*
 * Maps HTTP requests onto a page scanner chosen by an optional instance name: scanning, ejecting
 * or retracting paper, driving the LED and reporting status. Every action goes through GetDevice,
 * which throws DeviceNotFoundException when no scanner matches, so the action bodies never see
 * null. Eject, Retract and both LED actions check the device result and throw
 * DeviceOperationException on failure, while Scan and GetStatus return what the device gives them.
 */
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Extensions;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Devices.Shared.Models;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PageScannersController(IDeviceManager deviceManager) : ControllerBase
    {
        private readonly IDeviceManager _deviceManager = deviceManager;

        [HttpGet("scan")]
        public async Task<ScannedPageDto> Scan(
            string instanceName = null,
            bool? duplex = null,
            int? dpi = null,
            PageScanColorMode? colorMode = null,
            PageScanAfterAction? afterScan = null,
            int? timeoutMs = null)
        {
            var scanner = GetDevice(instanceName);
            // Each optional query value is copied into the request unchanged, so an omitted
            // parameter arrives as null in the request. The scan result is returned without a
            // success check.
            return await scanner.Scan(new PageScanRequest
            {
                Duplex = duplex,
                Dpi = dpi,
                ColorMode = colorMode,
                AfterScan = afterScan,
                TimeoutMs = timeoutMs
            });
        }

        [HttpPost("eject")]
        public async Task Eject(string instanceName = null)
        {
            var scanner = GetDevice(instanceName);
            var result = await scanner.Eject();
            DeviceOperationException.ThrowIfNotSuccessful(result);
        }

        [HttpPost("retract")]
        public async Task Retract(string instanceName = null)
        {
            var scanner = GetDevice(instanceName);
            var result = await scanner.Retract();
            DeviceOperationException.ThrowIfNotSuccessful(result);
        }

        /// <summary>
        /// With no query values, the LED call uses Orange, On and Both.
        /// </summary>
        [HttpPost("led")]
        public async Task SetLed(
            string instanceName = null,
            PageScannerLedColor color = PageScannerLedColor.Orange,
            PageScannerLedMode mode = PageScannerLedMode.On,
            PageScannerLedArea area = PageScannerLedArea.Both)
        {
            var scanner = GetDevice(instanceName);
            var result = await scanner.SetLed(color, mode, area);
            DeviceOperationException.ThrowIfNotSuccessful(result);
        }

        [HttpPost("led/auto")]
        public async Task SetLedAuto(string instanceName = null)
        {
            var scanner = GetDevice(instanceName);
            var result = await scanner.SetLedAuto();
            DeviceOperationException.ThrowIfNotSuccessful(result);
        }

        [HttpGet("status")]
        public PageScannerStatusDto GetStatus(string instanceName = null)
        {
            var scanner = GetDevice(instanceName);
            // GetMemberName turns enum values into their member names, so the client receives
            // strings rather than numbers for state and LED settings.
            return new PageScannerStatusDto
            {
                State = scanner.State.GetMemberName(),
                StateMessage = scanner.StateMessage,
                PaperPresent = scanner.PaperPresent,
                LedColor = scanner.Led.Color.GetMemberName(),
                LedMode = scanner.Led.Mode.GetMemberName(),
                LedArea = scanner.Led.Area.GetMemberName(),
                LedAuto = scanner.Led.Auto
            };
        }

        /// <summary>
        /// This lookup is shared by every action. Passing PageScanner as the functional class lets
        /// the exception report which kind of device was missing.
        /// </summary>
        private IPageScanner GetDevice(string instanceName)
        {
            var device = _deviceManager.GetPageScanner(instanceName);
            DeviceNotFoundException.ThrowIfNull(device, DeviceFunctionalClass.PageScanner, instanceName);
            return device;
        }
    }
}
