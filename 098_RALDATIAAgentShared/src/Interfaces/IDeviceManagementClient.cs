/*
 * Declares the device's calls to device management: logs, configuration and variables, heartbeat,
 * and error, runtime and settings reports. It also covers screenshot upload, hardware listing,
 * playback history, activation, tokens and package release queries.
 */
using RALDATIA.Agent.Shared.Models;
using GalraNo.DeviceManagement.Abstractions.Models;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using GalraNo.UserManagement.Models;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IDeviceManagementClient
{
    Task SendLogs(DeviceLogModel[] logItems);

    Task<DeviceConfigurationDto> GetDeviceConfiguration();

    Task<DeviceVariable[]> GetDeviceVariables();

    Task SendHeartBeat(DeviceStateInfo deviceState);

    Task SendErrorReport(ErrorReportProperties report);

    Task SendRuntimeInfo(UpdateDeviceInfoDto deviceInfo);

    Task SendSettingsInfo(UpdateDeviceSettingsInfoDto info);

    Task UploadScreenshot(Stream fileStream);
    Task<DeviceHardwareDto[]> GetDeviceHardware();

    /// <summary>
    /// SendStartPlaying returns a Guid, which SendStopPlaying takes as historyId together with the
    /// end time; SendPlaying reports a whole play, with start and end, in one call.
    /// </summary>
    Task<Guid> SendStartPlaying(
        Guid? recId,
        Guid? parentRecId,
        Guid contentId,
        ContentType contentType,
        ContentPlayType contentPlayType,
        DateTime start,
        OrderItemType? orderItemType,
        Guid? orderItemId);

    Task SendPlaying(Guid? recId,
        Guid? parentRecId,
        Guid contentId,
        ContentType contentType,
        ContentPlayType contentPlayType,
        DateTime start,
        DateTime end,
        OrderItemType? orderItemType,
        Guid? orderItemId);

    Task SendStopPlaying(Guid historyId, DateTime end);

    Task<OperationResult<ConfirmActivationResponse>> ConfirmActivation(string activationCode, DeviceHardwareDto[] hardware);

    /// <summary>
    /// RequestTokens takes the device id and RefreshTokens an existing refresh token; both return a
    /// TokenDto.
    /// </summary>
    Task<TokenDto> RequestTokens(Guid deviceId);

    Task<TokenDto> RefreshTokens(string refreshToken);

    Task<PackageReleasesDto?> GetPackageReleases(string minVersion, Guid packageId, CancellationToken cancellationToken);
}
