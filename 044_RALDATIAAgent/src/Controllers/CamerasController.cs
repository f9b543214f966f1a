/*
 * Exposes the cameras known to the device manager over HTTP. One endpoint finds a camera by
 * instance name and the other lists every device whose functional class is Camera. Both project
 * each device into a CameraDto with model, manufacturer, instance name and display name.
 */
using System.Linq;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class CamerasController : ControllerBase
    {
        private readonly IDeviceManager _deviceManager;

        public CamerasController(
            IDeviceManager deviceManager)
        {
            _deviceManager = deviceManager;
        }

        /// <summary>
        /// By instance name
        /// </summary>
        [HttpGet("{instanceName}")]
        public CameraDto GetByInstanceName(
            [FromRoute] string instanceName = null)
        {
            var device = _deviceManager.GetCamera(instanceName);
            // A missing camera becomes a DeviceNotFoundException carrying the Camera class and the
            // requested name, so the DTO below is only built for a non-null device.
            DeviceNotFoundException.ThrowIfNull(device, DeviceFunctionalClass.Camera, instanceName);

            return new()
            {
                ModelName = device.ModelName,
                ManufacturerName = device.ManufacturerName,
                InstanceName = device.InstanceName,
                Name = device.Name
            };
        }

        /// <summary>
        /// Get connected cameras
        /// </summary>
        [HttpGet]
        public CameraDto[] GetList()
        {
            // The cast to ICamera for Name relies on every device that reports the Camera class
            // implementing ICamera; the Where filter keeps only those devices. When no cameras are
            // connected, the result is an empty array.
            return _deviceManager.Devices
                .Where(x => x.FunctionalClass == DeviceFunctionalClass.Camera)
                .Select(x => new CameraDto()
                {
                    ModelName = x.ModelName,
                    ManufacturerName = x.ManufacturerName,
                    InstanceName = x.InstanceName,
                    Name = ((ICamera)x).Name
                })
                .ToArray();
        }
    }
}
