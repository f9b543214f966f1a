/*
 * Applies device settings pushed from the platform and reports the resulting local state back.
 * SetSettings reads the auto-logon state before any change and reconciles kiosk mode for the old
 * and new auto-logon accounts. It then applies auto-run and auto-logon, writes changed keys to the
 * settings file and calls SendSettings. SendSettings rebuilds its report from AutoRunHelper and
 * the stored settings, not from the incoming values, and sends it through the health service.
 */
using System.Threading.Tasks;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.UI.Common;
using GalraNo.DeviceManagement.Abstractions.Models;
using NLog;

namespace RALDATIA.Agent.Services;

public class SettingsService : ISettingsService
{
    public static string ShowPlayerAtStartupKey = "Application.ShowPlayerAtStartup";
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    private readonly IAppSettingsProvider _appSettingsProvider;
    private readonly IDeviceManagementClient _deviceManagementClient;
    private readonly IHealthService _healthService;

    public SettingsService(IAppSettingsProvider appSettingsProvider, IDeviceManagementClient deviceManagementClient, IHealthService healthService)
    {
        _appSettingsProvider = appSettingsProvider;
        _deviceManagementClient = deviceManagementClient;
        _healthService = healthService;
    }

    /// <summary>
    /// ConfigureKioskMode must run before the kiosk key is written, because it compares the
    /// incoming flag with the stored one. It also relies on the auto-logon state captured before
    /// SetAutoLogon changes it.
    /// </summary>
    public async Task SetSettings(UpdateDeviceSettingsOnDeviceDto dto)
    {
        var previousAutoLogon = AutoRunHelper.GetAutoLogonInfo();

        await ConfigureKioskMode(dto, previousAutoLogon);

        AutoRunHelper.SetAutoRun(dto.AutoStart);
        AutoRunHelper.SetAutoLogon(dto.AutoLogon, dto.AutoLogonDomain, dto.AutoLogonLogin, dto.AutoLogonPassword, performAsCurrentUser: false);
        SetSettingToFile(dto.StartPlaybackWithApplication, false, ShowPlayerAtStartupKey);
        SetSettingToFile(dto.AutoUpdate, false, "Application.AutoUpdate");
        SetSettingToFile(dto.ExitContentPinEnabled, true, "Player.ExitContentPinEnabled");
        SetSettingToFile(dto.KioskMode, false, "Application.RunPlayerInKioskMode");
        await SendSettings();
    }

    public async Task SendSettings()
    {
        // The password from the tuple is not reported; only the enabled flag, domain and login are
        // sent.
        var (autoLogonEnabled, autoLogonDomain, autoLogonLogin, autoLogonPassword) = AutoRunHelper.GetAutoLogonInfo();
        var storedSettingInfo = new UpdateDeviceSettingsInfoDto()
        {
            HasAdministratorPermissions = IdentityHelper.IsCurrentUserAdmin(),
            AutoStart = AutoRunHelper.IsAutoRunEnabled(),
            StartPlaybackWithApplication = _appSettingsProvider.GetValueOrDefault(ShowPlayerAtStartupKey, false),
            AutoUpdate = _appSettingsProvider.GetValueOrDefault("Application.AutoUpdate", false),
            AutoLogon = autoLogonEnabled || AutoRunHelper.IsAutoLogonEnabledByUsOrWindows(),
            AutoLogonDomain = autoLogonDomain,
            AutoLogonLogin = autoLogonLogin,
            ExitContentPinEnabled = _appSettingsProvider.GetValueOrDefault("Player.ExitContentPinEnabled", true),
            KioskMode = _appSettingsProvider.GetValueOrDefault("Application.RunPlayerInKioskMode", false),
        };

        await _healthService.CallPlatformApi(() => _deviceManagementClient.SendSettingsInfo(storedSettingInfo), "Send setting info");
    }

    /// <summary>
    /// Does nothing when kiosk mode is off both in the request and in storage. If the auto-logon
    /// account changed, kiosk mode is first disabled for the previous account and then the
    /// requested mode is applied to the new one. For the same account, the mode is reapplied only
    /// when the flag changed. Failures are only logged.
    /// </summary>
    private async Task ConfigureKioskMode(UpdateDeviceSettingsOnDeviceDto dto, (bool AutoLogonEnabled, string AutoLogonDomain, string AutoLogonLogin, string AutoLogonPassword) previousAutoLogon)
    {
        var storedKioskMode = _appSettingsProvider.GetValueOrDefault("Application.RunPlayerInKioskMode", false);
        if (!dto.KioskMode && !storedKioskMode)
        {
            return;
        }

        // A login counts only while auto-logon is enabled; otherwise it is null, which
        // IsSameAccount treats as no account.
        var previousLogin = previousAutoLogon.AutoLogonEnabled ? previousAutoLogon.AutoLogonLogin : null;
        var login = dto.AutoLogon ? dto.AutoLogonLogin : null;
        var isSameAccount = IsSameAccount(previousLogin, previousAutoLogon.AutoLogonDomain, login, dto.AutoLogonDomain);

        if (!isSameAccount)
        {
            if (!await AutoRunHelper.ConfigureAppKioskMode(enable: false, previousLogin, previousAutoLogon.AutoLogonDomain, performAsCurrentUser: false))
            {
                Logger.Warn("Kiosk mode could not be reset for the previous auto logon account '{0}'.", previousLogin);
            }
        }
        else if (dto.KioskMode == storedKioskMode)
        {
            return;
        }

        if (!await AutoRunHelper.ConfigureAppKioskMode(dto.KioskMode, login, dto.AutoLogonDomain, performAsCurrentUser: false))
        {
            Logger.Warn("Kiosk mode {0} was stored but not applied to the registry of account '{1}'.", dto.KioskMode ? "on" : "off", login);
        }
    }

    /// <summary>
    /// Two empty logins match each other, and an empty login never matches a non-empty one.
    /// Otherwise logins and normalized domains compare case-insensitively, so "User" with domain
    /// "." equals "user" with a blank domain.
    /// </summary>
    private static bool IsSameAccount(string login, string domain, string otherLogin, string otherDomain)
    {
        var isCurrentEmpty = string.IsNullOrEmpty(login);
        var isOtherEmpty = string.IsNullOrEmpty(otherLogin);
        if (isCurrentEmpty || isOtherEmpty)
        {
            return isCurrentEmpty && isOtherEmpty;
        }

        return string.Equals(login, otherLogin, StringComparison.OrdinalIgnoreCase) && string.Equals(NormalizeDomain(domain), NormalizeDomain(otherDomain), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Maps null, whitespace and "." to null, so they all count as the same absent domain.
    /// </summary>
    private static string NormalizeDomain(string domain)
    {
        return string.IsNullOrWhiteSpace(domain) || domain == "." ? null : domain;
    }

    /// <summary>
    /// Writes only when the value differs from the stored one, or from the default if the key is
    /// missing, so unchanged settings leave the file untouched. Values are stored via ToString, so
    /// a bool is written as "True" or "False".
    /// </summary>
    private void SetSettingToFile<T>(T value, T defaultValue, string key)
    {
        if (!object.Equals(value, _appSettingsProvider.GetValueOrDefault(key, defaultValue)))
        {
            _appSettingsProvider.SetValue(key, value.ToString());
        }
    }
}
