/*
 * Activates this device on the platform with an activation code. It waits for local devices to
 * finish loading, then turns every loaded device except ErrorDevice instances into a hardware
 * record. It sends those records with the code to the device management client and returns that
 * client's result. If loading does not finish within 30 seconds, it returns a failed result with
 * an empty response and never contacts the platform.
 */
using System.Linq;
using System.Threading.Tasks;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared.Interfaces;
using GalraNo.DeviceManagement.Abstractions.Models;

namespace RALDATIA.Services.Implementations
{
    public class ActivationService : IActivationService
    {
        private readonly IHardwareService _hardwareService;
        private readonly IDeviceManager _deviceManager;
        private readonly IDeviceFactory _deviceFactory;
        private readonly IDeviceManagementClient _deviceManagementClient;
        
        public ActivationService(IDeviceManager deviceManager, IDeviceFactory deviceFactory, IHardwareService hardwareService,
            IDeviceManagementClient deviceManagementClient)
        {
            _deviceManager = deviceManager;
            _deviceFactory = deviceFactory;
            _hardwareService = hardwareService;
            _deviceManagementClient = deviceManagementClient;            
        }
        
        public async Task<OperationResult<ConfirmActivationResponse>> Activate(string activationCode)
        {
            // In HardwareService, the loaded flag is set only at the end of
            // StartDeviceManagerService, so activation that runs before that start has finished
            // waits here.
            if (!await _hardwareService.WaitForDevicesLoaded(30))
            {
                return new OperationResult<ConfirmActivationResponse>(false, "Error load local devices", new ConfirmActivationResponse());
            }
            
            // The check compares exact runtime types, so only instances whose type is exactly
            // ErrorDevice are left out; subclasses of it would still be uploaded.
            var devicesToUpload = _deviceManager.Devices.Where(d => d.GetType() != typeof(ErrorDevice)).ToArray();

            // The platform hardware id is looked up from the device's runtime type, so it must be
            // a type the factory knows.
            var hardware = devicesToUpload.Select(d => new DeviceHardwareDto
            {
                HardwareId = _deviceFactory.GetDeviceIdByType(d.GetType()),
                Name = d.InstanceName,
                Config = d.GetConfigString()
            }).ToArray();
            
            return await _deviceManagementClient.ConfirmActivation(activationCode, hardware);
        }
    }
}
