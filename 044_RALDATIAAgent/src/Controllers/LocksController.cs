using RALDATIA.Agent.Shared.Models;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;
using System;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using System.Threading.Tasks;

namespace RALDATIA.Agent.Controllers
{
    /// <summary>
    /// Every action here passes instanceName to GetLock exactly as received, including null. A
    /// failed device result is thrown by ThrowIfNotSuccessful, so an action only completes normally
    /// on success.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class LocksController(IDeviceManager deviceManager) : ControllerBase
    {
        private readonly IDeviceManager _deviceManager = deviceManager;

        /// <summary>
        /// Метод получения состояния замка: закрыта дверь или нет, закрыт замок или нет (если дверь открыта, невозможно проверить закрыт ли замок)
        /// </summary>
        [HttpGet("state")]
        public async Task<LockStateDto> GetState(int portNumber, string instanceName = null)
        {
            var device = _deviceManager.GetLock(instanceName);
            // The two flags below come from the ReadLastState getters, so the check runs first to
            // refresh them. A failed check throws before either flag is read.
            var result = await device.CheckLock(portNumber);
            DeviceOperationException.ThrowIfNotSuccessful(result);
            return new LockStateDto
            {
                DoorClosed = device.IsDoorClosedReadLastState(portNumber),
                LockLocked = device.IsLockedReadLastState(portNumber),
            };
        }

        /// <summary>
        /// Метод установки замка в закрытое состояние
        /// </summary>
        [HttpPost("lock")]
        public async Task Lock(int portNumber, string instanceName = null)
        {
            var device = _deviceManager.GetLock(instanceName);
            var result = await device.Lock(portNumber);
            DeviceOperationException.ThrowIfNotSuccessful(result);
        }

        /// <summary>
        /// Метод установки замка в открытое состояние
        /// </summary>
        [HttpPost("unlock")]
        public async Task UnLock(int portNumber, string instanceName = null)
        {
            var device = _deviceManager.GetLock(instanceName);
            var result = await device.UnLock(portNumber);
            DeviceOperationException.ThrowIfNotSuccessful(result);
        }

        /// <summary>
        /// Метод установки замка в открытое состояние и закрытия замка после заданного времени
        /// </summary>
        [HttpPost("unlock-lock")]
        public async Task UnLockLock(int portNumber, int autoLockTime, string instanceName = null)
        {
            var device = _deviceManager.GetLock(instanceName);
            // The UnLock overload with autoLockTime is used here. The value is forwarded without
            // any range check.
            var result = await device.UnLock(portNumber, autoLockTime);
            DeviceOperationException.ThrowIfNotSuccessful(result);
        }
    }
}
