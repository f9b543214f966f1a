/*
 * Server methods that each take a result together with a taskCompletionSourceId Guid, the same
 * parameter that several IDeviceManagementSignalRClient calls carry.
 */
using System;
using System.Threading.Tasks;
using GalraNo.DeviceManagement.Abstractions.Models;

namespace GalraNo.DeviceManagement.Abstractions
{
    public interface IDeviceManagementSignalRServer
    {
        Task SetIsContentPreviewPlayingResult(bool result, Guid taskCompletionSourceId);

        Task SetResetDeviceMonitorsResult(DeviceHardwareDto[] result, Guid taskCompletionSourceId);

        Task SetBoolResult(bool result, Guid taskCompletionSourceId);
    }
}
