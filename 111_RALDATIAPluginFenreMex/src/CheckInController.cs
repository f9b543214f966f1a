/*
 * Exposes HTTP PUT endpoints that read a tag from a named or default RFID reader and pass its
 * data, with the request's code, to the check-in manager. A separate endpoint cancels a pending
 * read.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Plugin.FenreMex
{
    [Route("api/[controller]")]
    [ApiController]
    public class CheckInController(IDeviceManager deviceManager, ICheckInManager checkInManager) : ControllerBase
    {
        private readonly IDeviceManager _deviceManager = deviceManager;
        private readonly ICheckInManager _checkInManager = checkInManager;

        [HttpPut]
        public async Task<bool> ReadRfid([FromBody] CheckInCommand command, CancellationToken cancellationToken = default)
        {
            var reader = _deviceManager.GetRfidReader(command.RfidReaderInstanceName);
            DeviceNotFoundException.ThrowIfNull(reader, DeviceFunctionalClass.RfidReader);

            // The timeout is given in seconds and converted to milliseconds: 5 becomes 5000, and
            // zero or a negative value falls back to 30000.
            var result = await reader.Read((command.TimeOut > 0 ? command.TimeOut : 30) * 1000, cancellationToken);

            // A cancelled request returns false before the read result is checked for success.
            if (cancellationToken.IsCancellationRequested)
                return false;

            DeviceOperationException.ThrowIfNotSuccessful(result);

            // An empty read stores no record.
            if (string.IsNullOrEmpty(result.Data))
                return false;

            _ = _checkInManager.WriteData(command.Code, result.Data);

            return true;
        }

        [HttpPut("Cancel")]
        public void Cancel([FromBody] string? instanceName = null)
        {
            var reader = _deviceManager.GetRfidReader(instanceName);
            DeviceNotFoundException.ThrowIfNull(reader, DeviceFunctionalClass.RfidReader);

            // Cancels a read in progress on that reader.
            reader.CancelReading();
        }
    }
}
