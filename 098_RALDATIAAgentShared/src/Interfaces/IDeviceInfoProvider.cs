/*
 * Declares the device's central state: identity, platform connectivity, schedule and priority
 * content, device variables with typed getters, licence status and plugin licences, preview state,
 * working times and the ids of content in use. Because it extends INotifyPropertyChanged and
 * ISettingsProvider, implementations also announce property changes and act as a settings source.
 * Several members pair a query with a refresh, such as Schedule with UpdateSchedule. Events report
 * changes to the licence status and to the room id variable.
 */
using System.ComponentModel;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Models;
using Microsoft.AspNetCore.Http.Features;
using GalraNo.Common.Domain.Enums;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IDeviceInfoProvider : INotifyPropertyChanged, ISettingsProvider
{
    string WebServerUrl { get; set; }

    bool CanCommunicateToPlatform { get; }
    bool IsApplicationOnlineMode { get; }

    Guid DeviceId { get; set; }

    void SetRefreshToken(string refreshToken);

    void SetPreviewContent(ContentType contentType, Guid contentId, Guid previewContentId);
    void ResetPreviewContent();

    Guid? OriginalPreviewContentId { get; }
    ContentType PreviewContentType { get; }

    Guid[] GetProjectsIdsInUse();
    Guid[] GetPlaylistsIdsInUse();

    Guid[] GetShowBoardsIdsInUse();

    Guid[] GetWayFindingsIdsInUse();

    Guid[] GetFoldersIdsInUse();

    Guid[] GetVariablesWayFindingsIds();

    string? Name { get; }
    string? DeviceGroupName { get; }

    double? Longitude { get; }

    double? Latitude { get; }

    int ScreenShotsInterval { get; }

    bool PlatformDisableScreenshot { get; }

    bool StoreHistory { get; }

    bool StoreFullPoPLogging { get; }

    Schedule Schedule { get; }

    PriorityContent[] PriorityContent { get; }

    Task UpdateSchedule();

    DeviceVariable[] DeviceVariables { get; }

    string GetDeviceVariableValue(string name, string language);

    object? GetDeviceVariableValueAsObject(string name, string language);

    Guid GetDeviceVariableValueAsGuid(string name);

    Guid TryGetDeviceVariableValueAsGuid(string name);

    int? TryGetDeviceVariableValueAsInt(string name);

    Task<bool> GetInitialDeviceInfo();

    Task<bool> UpdateDeviceInfo();

    Task UpdatePluginLicenses();

    /// <summary>
    /// Both working-time members are nullable and settable, so consumers must handle null.
    /// </summary>
    DeviceWorkingTime[]? WorkingTimes { get; set; }

    DateTime[]? NonWorkingDays { get; set; }

    void AddDownloadedFile(Guid id);

    Guid[] GetVariablesProjectsIds();

    Guid[] GetVariablesFilesIds();
    
    Guid[] GetFilesIdsInUse();

    DeviceLicenseStatus DeviceLicenseStatus { get; }
    DateTime? DeviceLicenseExpiration { get; }
    string? DeviceLicenseName { get; }

    DevicePlugin[] DevicePlugins { get; }

    PluginLicense[] GetPluginsLicenses();

    void UpdateDeviceVariables(DeviceVariable[] variables, bool checkPlatformVariablesOnly, Action? onVariablesChanged = null);

    event EventHandler<DeviceLicenseStatusChangedArgs> OnDeviceLicenseStatusChanged;

    bool ScheduleInUpdating { get; }

    event Action RoomIdDeviceVariableChanged;
    
    bool RestartRequired { get; set; }
    
    /// <summary>
    /// Trigger graceful application shutdown
    /// </summary>
    void Shutdown();

}
