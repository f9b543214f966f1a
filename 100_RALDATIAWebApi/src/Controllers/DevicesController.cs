/*
 * Lists every device known to IDeviceManager as a DeviceDto, with functional class and state given
 * by their member names. When the manager has no device collection, it returns null instead of an
 * empty array.
 */
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class DevicesController(IDeviceManager deviceManager) : ControllerBase
    {
        private readonly IDeviceManager _deviceManager = deviceManager;

        [HttpGet]
        public DeviceDto[]? Get()
        {
            if (_deviceManager.Devices == null) {
                return null;
            }

            // The spread turns the lazy Select into an array right away.
            return [.. _deviceManager.Devices.Select(d => new DeviceDto()
            {
                FunctionalClass = d.FunctionalClass.GetMemberName(),
                InstanceName = d.InstanceName,
                ModelName = d.ModelName,
                State = d.State.GetMemberName()
            })];
        }
    }
}
