/*
 * Drives card dispensers over HTTP: issuing a card with an optional print image, moving a card out
 * or in, and reporting device status. Every endpoint goes through GetDevice. When the instance
 * name counts as the default, GetDevice asks for a dispenser available for the requested action;
 * otherwise it looks one up by name. Device results pass through
 * DeviceOperationException.ThrowIfNotSuccessful, so a response carrying data only comes from a
 * successful operation.
 */
using System.IO;
using System.Threading.Tasks;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Devices.Domain;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class CardDispensersController : ControllerBase
    {
        private readonly IDeviceManager _deviceManager;

        public CardDispensersController(
            IDeviceManager deviceManager)
        {
            _deviceManager = deviceManager;
        }

        /// <summary>
        /// Выдать карту
        /// </summary>
        [HttpPut("card-give-out")]
        public async Task<CardGiveOutResponseDto> IssueCard([FromForm] CardGiveOutRequest request)
        {
            var device = await GetDevice(CardDispenserAction.GiveOut, request.InstanceName);
            // printImage stays null when no file was posted, and that null is passed on to
            // CardGiveOut. When a file is present, its whole content is buffered in memory first.
            byte[] printImage = null;
            if (request.File != null)
            {
                using var memoryStream = new MemoryStream();
                await request.File.CopyToAsync(memoryStream);
                printImage = memoryStream.ToArray();
            }

            // The CardId sent back to the client is the Data of the successful result.
            var res = await device.CardGiveOut(request.WaitToApprove, printImage);
            DeviceOperationException.ThrowIfNotSuccessful(res);
            return new CardGiveOutResponseDto {CardId = res.Data};
        }

        /// <summary>
        /// Вытащить карту
        /// </summary>
        [HttpGet("take-card-out")]
        public async Task TakeCardOut(string instanceName = null)
        {
            var device = await GetDevice(CardDispenserAction.TakeCardOut, instanceName);
            var res = await device.TakeCardOut();
            DeviceOperationException.ThrowIfNotSuccessful(res);
        }

        /// <summary>
        /// Задвинуть карту
        /// </summary>
        [HttpGet("take-card-in")]
        public async Task TakeCardIn(string instanceName = null)
        {
            var device = await GetDevice(CardDispenserAction.TakeCardIn, instanceName);
            var res = await device.TakeCardIn();
            DeviceOperationException.ThrowIfNotSuccessful(res);
        }

        /// <summary>
        /// Получить статус устройства
        /// </summary>
        [HttpGet("{instanceName}/status")]
        public async Task<DeviceStatusDto> GetDeviceStatus(string instanceName)
        {
            // Nop is the action passed when a default name sends the lookup to
            // GetAvailableCardDispenser.
            var device = await GetDevice(CardDispenserAction.Nop, instanceName);
            var status = device.State.Map();

            // Для CD в состояниях Online/Ready
            if (status == Shared.Enums.DeviceStatus.Online &&
                device.LastStatus != CardDispenserStatus.IdleSoftCheck)
            {
                status = Shared.Enums.DeviceStatus.UnderMaintenance;
            }

            return new DeviceStatusDto
            {
                InstanceName = device.InstanceName,
                DeviceStatus = status,
            };
        }

        /// <summary>
        /// Only the default-name branch awaits anything; a lookup by name is synchronous and its
        /// result is returned as is. DeviceManager.IsDefaultDeviceName decides which names count as
        /// default.
        /// </summary>
        private async Task<ICardDispenser> GetDevice(CardDispenserAction action, string instanceName = null)
        {
            return DeviceManager.IsDefaultDeviceName(instanceName)
                ? await _deviceManager.GetAvailableCardDispenser(action)
                : _deviceManager.GetCardDispenser(instanceName);
        }
    }
}
