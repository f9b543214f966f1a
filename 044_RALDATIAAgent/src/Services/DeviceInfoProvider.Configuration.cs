using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common.Extensions;
using GalraNo.DeviceManagement.Abstractions.Models;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using RALDATIA.Services;

namespace RALDATIA.Agent.Services;

/// <summary>
/// The provider also keeps the platform refresh token for CommunicationDataManager (Bootstrapper
/// registers it as the IRefreshTokenStorage).
/// </summary>
public partial class DeviceInfoProvider : IRefreshTokenStorage
{
    /// <summary>
    /// Reads the device's configuration from the platform and keeps the agent's part of it: the
    /// device id, name, group, settings, working times, plug-in packages, unlock PIN, the licence
    /// (name, expiry and signature, checked later by <see cref="DeviceLicenseStatus"/>) and the
    /// AutoMapper licence; then the device's platform variables. False when the platform gave no configuration.
    /// </summary>
    private async Task<bool> UpdateDeviceInfoImplementation()
    {
        var configuration = await _healthService.CallPlatformApi(
            () => _deviceManagementClient.Value.GetDeviceConfiguration(), "Get device configuration");
        if (configuration == null)
        {
            return false;
        }

        _prevCheckLicenseExpired = DateTime.UtcNow;
        if (configuration.Id != Guid.Empty)
        {
            DeviceId = configuration.Id;
        }

        _deviceIdSet = DeviceId != Guid.Empty;

        DeviceGroupName = configuration.GroupName;
        // The settings are also repeated at the top level of the configuration.
        var settings = configuration.Settings ?? new DeviceSettingsDto
        {
            ScreenShotsInterval = configuration.ScreenShotsInterval,
            StoreFullPoPLogging = configuration.StoreFullPoPLogging,
            StoreHistory = configuration.StoreHistory,
            StoreLogs = configuration.StoreLogs,
            UnlockPlayerPin = configuration.UnlockPlayerPin
        };
        SetDeviceInfo(configuration.Name, settings, configuration.Address?.Latitude, configuration.Address?.Longitude);

        WorkingTimes = configuration.DeviceWorkingTimes.EmptyIfNull()
            .Select(x => new DeviceWorkingTime { Day = x.Day, From = x.From, To = x.To }).ToArray();
        NonWorkingDays = configuration.DeviceNonWorkingDays.EmptyIfNull().ToArray();
        DevicePlugins = configuration.DevicePackages.EmptyIfNull()
            .Where(x => x.LatestPackageRelease != null)
            .Select(x => new DevicePlugin
            {
                Id = x.Id,
                Name = x.PackageName,
                Version = x.LatestPackageRelease.Version,
                FileId = x.LatestPackageRelease.FileId
            }).ToArray();

        var unlockPin = settings.UnlockPlayerPin ?? configuration.UnlockPlayerPin;
        if (unlockPin != null)
        {
            _screenLockService.SetPincode(unlockPin);
        }

        SetDeviceLicenseInfo(configuration.LicenseName, configuration.LicenseExpirationDate, configuration.Sign);
        WriteStoredData();
        SetLuckyPennyLicense(configuration.LuckyPennyLicense);

        var variables = await _healthService.CallPlatformApi(
            () => _deviceManagementClient.Value.GetDeviceVariables(), "Get device variables");
        if (variables != null)
        {
            UpdateDeviceVariables(variables, true);
        }

        return true;
    }

    /// <summary>
    /// Files the device variables name: an image, video or configuration file variable holds one
    /// file id per language, an image list an array of them.
    /// </summary>
    public Guid[] GetVariablesFilesIds()
    {
        var listsFilesIds = DeviceVariables
            .Where(v => v.Type == DeviceVariableType.ImageList)
            .SelectMany(v => v.Values.Values)
            .SelectMany(x => x as object[] ?? [x])
            .Select(x => Guid.TryParse($"{x}", out var id) ? id : Guid.Empty)
            .Where(x => x != Guid.Empty);

        return GetVariablesAsGuid(DeviceVariableType.Image, DeviceVariableType.Video, DeviceVariableType.ConfigurationFile)
            .Concat(listsFilesIds)
            .Distinct()
            .ToArray();
    }
}
