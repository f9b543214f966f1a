/*
 * Declares the device info lifecycle: asynchronous init and reloads, variable and content updates,
 * and content preview control. It also declares events raised when variables change, when a
 * preview stop is requested and when event solution settings change;
 * FireEventSolutionSettingsUpdated lets callers raise the last of these.
 */
using RALDATIA.Agent.Shared.Models;
using GalraNo.Common.Domain.Enums;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IDeviceInfoManager
{
    Task Init(CancellationToken cancellationToken);

    Task ReloadDeviceInfo();

    Task UpdateDeviceContent();

    Task UpdateDeviceVariablesAndLoadFiles(bool updateContent);

    void UpdateDeviceVariablesWithGeneratedVariables(DeviceVariable[] deviceVariables);

    event EventHandler DeviceVariablesUpdated;

    void PreviewContent(ContentType contentType, Guid contentId);

    void StopPreviewContent();

    bool IsPreviewAvailable();

    event EventHandler StopPreviewRequested;

    void FireEventSolutionSettingsUpdated();
    event EventHandler EventSolutionSettingsUpdated;
}
