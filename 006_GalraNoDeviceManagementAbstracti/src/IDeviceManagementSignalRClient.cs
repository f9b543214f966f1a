/*
 * Methods invoked over SignalR on the client side. Most are parameterless notifications that
 * something changed; others are commands such as reboot, restart or content preview, and some
 * carry a DTO. Three requests carry a taskCompletionSourceId Guid, the same kind of id that the
 * Set...Result methods of IDeviceManagementSignalRServer take back along with a result.
 */
using System;
using System.Threading.Tasks;
using GalraNo.Common.Domain.Enums;
using GalraNo.DeviceManagement.Abstractions.Enums;
using GalraNo.DeviceManagement.Abstractions.Models;

namespace GalraNo.DeviceManagement.Abstractions
{
    public interface IDeviceManagementSignalRClient
    {
        Task HardwareUpdated();

        Task VariablesUpdated();

        Task DeviceUpdated();

        Task RebootDevice();

        Task RestartPlayer();

        Task RestartPlayback();

        /// <summary>
        /// SetResetDeviceMonitorsResult on IDeviceManagementSignalRServer takes a DeviceHardwareDto
        /// array along with the same kind of id.
        /// </summary>
        Task ResetDeviceMonitors(Guid taskCompletionSourceId);

        Task RoomUpdated();

        Task MeetingsUpdated();

        Task ContentPreview(ContentType contentType, Guid contentId);

        Task StopContentPreview();

        Task RefreshDeviceScreenshot();

        Task RequestLastStoredDeviceScreenshot(Guid taskCompletionSourceId);

        Task IsContentPreviewPlaying(ContentType contentType, Guid contentId, Guid taskCompletionSourceId);

        Task SchedulePublished(Guid scheduleId);

        Task ContentPublished(ContentType contentType, Guid contentId);

        Task EventSolutionSettingsUpdated();

        Task UpdateSettings(UpdateDeviceSettingsOnDeviceDto dto);

        Task CheckAndRunUpdatePlayer();

        Task PluginLicensesUpdated();

        Task HardwareCommand(HardwareCommandDto dto);

        Task PluginCommand(PluginCommandDto dto);

        Task Print(PrintRequestDto dto);

        Task CredentialsUpdated(Guid credentialsId);

        Task VisitorsQueueItemsChanged(Guid visitorsQueueId);

        Task CallRecordingStateChanged(CallRecordingState state);

        Task ExportDeviceLogs(ExportDeviceLogsDto dto);
    }
}
