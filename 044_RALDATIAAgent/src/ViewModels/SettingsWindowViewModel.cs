/*
 * Backs the settings dialog. The constructor loads current values from the app settings provider,
 * the device-info provider and AutoRunHelper, and keeps initial copies of the values whose change
 * needs a restart or a kiosk reconfiguration. Setters of those values recompute RestartRequired by
 * comparing them with the stored settings or the initial copies. OK validates input, asks for
 * confirmation when a restart is needed, writes only changed values, reconfigures auto-run,
 * auto-logon and kiosk mode, closes the window and then pushes settings and runtime info to their
 * services. Test connection fetches the device group through a named client, and activating a new
 * device only sets a flag before closing.
 */
using System;
using System.Windows;
using System.Windows.Input;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Services;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Common.Resources;
using Localization = RALDATIA.Common.Resources.Localization;
using RALDATIA.UI.Common;
using Unity;

namespace RALDATIA.Agent.ViewModels
{
    public class SettingsWindowViewModel : ViewModelBase
    {
        #region Fields

        private readonly IUnityContainer _unityContainer;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly ISettingsService _settingsService;
        private readonly IHeartBeatService _heartBeatService;
        private bool _autoLogon;
        private bool _restartRequired;
        private string _deviceId;
        private string _deviceGroupName;
        private string _platformBaseUrl;
        private bool? _testConnectionResult;
        private string _testConnectionMessage;
        private bool _onlineMode;
        private bool _kioskMode;
        /// <summary>
        /// The _init fields and _initialPlayerLanguage hold the values read at construction;
        /// SetWarningVisibility, ShouldUpdateKioskMode and OnActivateNewDeviceCommand compare
        /// against them.
        /// </summary>
        private readonly bool _initOnlineMode;
        private UiLanguage _playerLanguage;
        private readonly UiLanguage _initialPlayerLanguage;
        private readonly bool _initKioskMode;
        private string _initAutoLogonUserName;
        private string _initAutoLogonDomainName;
        private bool _startInTray;
        private bool _autoRun;
        private bool _autoShowPlayer;

        #endregion

        #region Ctor

        public SettingsWindowViewModel(
            IDeviceInfoProvider deviceInfoProvider,
            IAppSettingsProvider appSettingsProvider,
            IUnityContainer unityContainer,
            ISettingsService settingsService,
            IHeartBeatService heartBeatService)
        {
            _deviceInfoProvider = deviceInfoProvider;
            _appSettingsProvider = appSettingsProvider;
            _unityContainer = unityContainer;
            _settingsService = settingsService;
            _heartBeatService = heartBeatService;
            OkCommand = new DelegateCommand<IWindow>(OnOk);
            CloseCommand = new DelegateCommand<IWindow>(OnClose);
            // Test connection can run only while OnlineMode is true; the OnlineMode setter
            // re-raises CanExecuteChanged so the button follows it.
            TestConnectionCommand = new DelegateCommand(OnTestConnection, TestConnectionCanExecute);
            ActivateNewDeviceCommand = new DelegateCommand<IWindow>(OnActivateNewDeviceCommand);
            IsAdmin = IdentityHelper.IsCurrentUserAdmin();
            AutoRun = AutoRunHelper.IsAutoRunEnabled();
            // Also fills the initial auto-logon user and domain names that later decide whether
            // kiosk mode must be reconfigured.
            ReadAutoLogonInfo();
            AutoShowPlayer = appSettingsProvider.GetValueOrDefault(SettingsService.ShowPlayerAtStartupKey, false);
            StartInTray = appSettingsProvider.GetValueOrDefault("Application.StartMinimizedToSysTray", false);
            AutoUpdate = appSettingsProvider.GetValueOrDefault("Application.AutoUpdate", false);
            // The language is stored as a culture string, with "en-US" when the key is absent, and
            // parsed into a UiLanguage.
            PlayerLanguage = appSettingsProvider.GetValueOrDefault("Application.Language", "en-US").ParseFromCultureString();
            // Baseline for the language comparison in SetWarningVisibility.
            _initialPlayerLanguage = PlayerLanguage;
            KioskMode = appSettingsProvider.GetValueOrDefault("Application.RunPlayerInKioskMode", false);
            DeviceId = _deviceInfoProvider.DeviceId.ToString();
            DeviceGroupName = _deviceInfoProvider.DeviceGroupName;
            DeviceName = _deviceInfoProvider.Name;
            PlatformBaseUrl = _appSettingsProvider.GetValue<string>("GalraNoClient.BaseUrl");
            OnlineMode = Startup.GetIsApplicationOnlineMode(appSettingsProvider);
            _initOnlineMode = OnlineMode;
            _initKioskMode = KioskMode;
        }

        #endregion

        #region Bindings
        public bool AutoUpdate { get; set; }

        public bool AutoRun
        {
            get => _autoRun;
            set => SetProperty(ref _autoRun, value);
        }

        public bool AutoShowPlayer
        {
            get => _autoShowPlayer;
            set => SetProperty(ref _autoShowPlayer, value);
        }

        public bool StartInTray
        {
            get => _startInTray;
            set => SetProperty(ref _startInTray, value);
        }

        public bool OnlineMode
        {
            get => _onlineMode;
            set => SetProperty(ref _onlineMode, value, () =>
            {
                ((DelegateCommand)TestConnectionCommand).RaiseCanExecuteChanged();
                SetWarningVisibility();
            });
        }

        public bool KioskMode
        {
            get => _kioskMode;
            set => SetProperty(ref _kioskMode, value, () =>
            {
                // Turning kiosk mode on also turns on tray start, auto-run and showing the player
                // at startup; turning it off leaves those three as they are.
                if (value)
                {
                    StartInTray = true;
                    AutoRun = true;
                    AutoShowPlayer = true;
                }
                SetWarningVisibility();
            });
        }

        public UiLanguage PlayerLanguage
        {
            get => _playerLanguage;
            set => SetProperty(ref _playerLanguage, value, SetWarningVisibility);
        }
        
        public bool AutoLogon
        {
            get => _autoLogon;
            set => SetProperty(ref _autoLogon, value);
        }

        public string AutoLogonUserName { get; set; }

        public string AutoLogonPassword { get; set; }

        public string AutoLogonDomainName { get; set; }

        public bool IsAdmin { get; set; }

        public string PlatformBaseUrl
        {
            get => _platformBaseUrl;
            set
            {
                _platformBaseUrl = value;
                // Any edit clears the last connection-test result back to untested and
                // re-evaluates the restart warning.
                TestConnectionResult = null;
                SetWarningVisibility();
            }
        }

        public string DeviceId
        {
            get => _deviceId;
            set
            {
                _deviceId = value;
                // Like the base URL, a changed device id invalidates the earlier test result.
                TestConnectionResult = null;
                SetWarningVisibility();
            }
        }

        public string DeviceGroupName
        {
            get => _deviceGroupName;
            set => SetProperty(ref _deviceGroupName, value);
        }

        public string DeviceName { get; set; }

        public bool RestartRequired
        {
            get => _restartRequired;
            set => SetProperty(ref _restartRequired, value);
        }

        public bool StartActivateNewDeviceRequired { get; set; }

        public ICommand OkCommand { get; }

        public ICommand CloseCommand { get; }

        public ICommand TestConnectionCommand { get; }

        public ICommand ActivateNewDeviceCommand { get; }

        /// <summary>
        /// null means not tested since the last edit, true means success, and false means failure,
        /// with TestConnectionMessage holding the error text.
        /// </summary>
        public bool? TestConnectionResult
        {
            get => _testConnectionResult;
            set => SetProperty(ref _testConnectionResult, value);
        }

        public string TestConnectionMessage
        {
            get => _testConnectionMessage;
            set => SetProperty(ref _testConnectionMessage, value);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// RestartRequired is true when any of the device id, base URL, online mode, language or
        /// kiosk mode differs from its stored or initial value, or when kiosk mode is on and the
        /// auto-logon user or domain name differs from its initial value. Example: changing only
        /// the language makes the first grouped condition false, and "== false" turns that into
        /// true.
        /// </summary>
        private void SetWarningVisibility()
        {
            RestartRequired = (DeviceId == _deviceInfoProvider.DeviceId.ToString() &&
                              PlatformBaseUrl == _appSettingsProvider.GetValue<string>("GalraNoClient.BaseUrl") &&
                              OnlineMode == Startup.GetIsApplicationOnlineMode(_appSettingsProvider) &&
                              PlayerLanguage == _initialPlayerLanguage &&
                              _initKioskMode == KioskMode) == false ||
                              ((_initAutoLogonUserName != AutoLogonUserName || _initAutoLogonDomainName != AutoLogonDomainName) && KioskMode);
        }

        private async void OnOk(IWindow window)
        {
            // With auto-logon on, both user name and password must be non-empty; otherwise an
            // error is shown and the dialog stays open.
            if (AutoLogon && (string.IsNullOrEmpty(AutoLogonUserName) || string.IsNullOrEmpty(AutoLogonPassword)))
            {
                MessageBox.Show(
                    Localization.UserNameNotDef, Localization.UserNameNotDef, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Any answer other than Yes abandons the save and leaves the dialog open.
            if (RestartRequired == true)
            {
                var answer = MessageBox.Show(Localization.SaveSettingsQuestion,
                    Localization.SavingChanges,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Warning);

                switch (answer)
                {
                    case MessageBoxResult.Yes:
                        break;
                    default:
                        return;
                }
            }

            // A changed device id must parse as a GUID; on failure ParseDeviceId has already shown
            // an error and nothing is saved.
            if (DeviceId != _deviceInfoProvider.DeviceId.ToString())
            {
                var newDeviceId = ParseDeviceId();
                if (newDeviceId == null)
                {
                    return;
                }

                _appSettingsProvider.SetValue("Application.DeviceId", newDeviceId.ToString());
                _deviceInfoProvider.DeviceId = newDeviceId.Value;
            }

            if (PlatformBaseUrl != _appSettingsProvider.GetValue<string>("GalraNoClient.BaseUrl"))
            {
                _appSettingsProvider.SetValue("GalraNoClient.BaseUrl", PlatformBaseUrl);
            }

            // Auto-run is applied before auto-logon; if SetAutoLogon reports failure the dialog
            // stays open, but the device id, base URL and auto-run change are already written.
            AutoRunHelper.SetAutoRun(AutoRun);
            var autoLogonRes = AutoRunHelper.SetAutoLogon(AutoLogon, AutoLogonDomainName, AutoLogonUserName, AutoLogonPassword, true);
            if (!autoLogonRes)
            {
                return;
            }

            // SetSetting writes only values that differ from the stored value (or from the given
            // default when none is stored), so untouched settings are not rewritten.
            SetSetting(AutoShowPlayer, false, SettingsService.ShowPlayerAtStartupKey);
            SetSetting(StartInTray, false, "Application.StartMinimizedToSysTray");
            SetSetting(AutoUpdate, false, "Application.AutoUpdate");
            SetSetting(OnlineMode, true, "Application.OnlineMode");
            SetSetting(PlayerLanguage.ToCultureString(), "en-US", "Application.Language");

            SetSetting(KioskMode, false, "Application.RunPlayerInKioskMode");
            
            // When the auto-logon user or domain changed, kiosk configuration is first switched
            // off for the initial account and then applied for the current state; with auto-logon
            // off, the user name passed is null.
            if (ShouldUpdateKioskMode())
            {
                if (AutoLogonUserName != _initAutoLogonUserName || AutoLogonDomainName != _initAutoLogonDomainName)
                {
                    await AutoRunHelper.ConfigureAppKioskMode(false, _initAutoLogonUserName, _initAutoLogonDomainName, true);
                }

                await AutoRunHelper.ConfigureAppKioskMode(KioskMode, AutoLogon ? AutoLogonUserName : null, AutoLogonDomainName, true);
            }

            // The window closes before the two sends, so the dialog has already returned true
            // while they run.
            window.DialogResult = true;
            window.Close();

            await _settingsService.SendSettings();
            await _heartBeatService.SendRuntimeInfo();
        }

        /// <summary>
        /// Loads auto-logon state, including the stored password, so OnOk's non-empty check can
        /// pass for an existing configuration without retyping. It also keeps the initial user and
        /// domain names for later comparison.
        /// </summary>
        private void ReadAutoLogonInfo()
        {
            var autoLogonInfo = AutoRunHelper.GetAutoLogonInfo();
            AutoLogon = autoLogonInfo.AutoLogonStatus;
            AutoLogonUserName = autoLogonInfo.AutoLogonUserName;
            _initAutoLogonUserName = autoLogonInfo.AutoLogonUserName;
            AutoLogonPassword = autoLogonInfo.AutoLogonPassword;
            _initAutoLogonDomainName = autoLogonInfo.AutoLogonDomainName;
            AutoLogonDomainName = autoLogonInfo.AutoLogonDomainName;
        }

        private void OnClose(IWindow window)
        {
            window.DialogResult = false;
            window.Close();
        }

        /// <summary>
        /// Returns DeviceId as a GUID, or shows an error box and returns null when it does not
        /// parse; OnOk and OnTestConnection both stop on null.
        /// </summary>
        private Guid? ParseDeviceId()
        {
            if (!Guid.TryParse(DeviceId, out var newDeviceId))
            {
                MessageBox.Show(
                    Localization.DevIdIsNotGuid, Localization.DevIdInvalid, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }

            return newDeviceId;
        }

        private bool TestConnectionCanExecute()
        {
            return OnlineMode;
        }

        private async void OnTestConnection()
        {
            // The client registered under the name "TestConnection" is cast to its concrete type
            // to reach its base URL.
            var client = (GalraNoDeviceManagementClient)_unityContainer.Resolve<IDeviceManagementClient>("TestConnection");

            var newDeviceId = ParseDeviceId();
            if (newDeviceId == null)
            {
                return;
            }

            // The edited PlatformBaseUrl is joined with the configured device-management path, so
            // an unsaved URL can be tested before OK.
            client.GalraNoClient.BaseUrl = Flurl.Url.Combine(
                PlatformBaseUrl,
                _appSettingsProvider.GetValue<string>("GalraNoClient.DeviceManagementUrl"));
            try
            {
                // A successful fetch refreshes the shown group name; any exception becomes a false
                // result carrying the exception's message.
                var dto = await client.GetDeviceConfiguration();
                DeviceGroupName = dto.GroupName;
                TestConnectionResult = true;
                TestConnectionMessage = string.Empty;
            }
            catch (Exception e)
            {
                TestConnectionResult = false;
                TestConnectionMessage = Localization.ErrorGetDevDtoF.FormatWith(e.Message);
            }
        }

        /// <summary>
        /// Activation needs online mode both now and when the dialog opened, and shows a warning
        /// otherwise. On success it sets StartActivateNewDeviceRequired and closes with
        /// DialogResult false, so the opener can read the flag.
        /// </summary>
        private void OnActivateNewDeviceCommand(IWindow window)
        {
            if (!OnlineMode)
            {
                MessageBox.Show(Localization.ActOnlyInOnline, Localization.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (!_initOnlineMode)
            {
                MessageBox.Show(Localization.EnableOnlineMode, Localization.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            StartActivateNewDeviceRequired = true;
            window.DialogResult = false;
            window.Close();
        }

        /// <summary>
        /// Example: kiosk stays on while the auto-logon user changes from A to B, so the second
        /// clause is true and kiosk configuration is redone; with kiosk off and unchanged, nothing
        /// is redone.
        /// </summary>
        private bool ShouldUpdateKioskMode()
        {
            // if kiosk mode was enabled or changed, or if switched on with user or domain name changed
            return KioskMode != _initKioskMode ||
                   (KioskMode == true && !string.IsNullOrEmpty(AutoLogonUserName) &&
                    (AutoLogonUserName != _initAutoLogonUserName || AutoLogonDomainName != _initAutoLogonDomainName));
        }

        /// <summary>
        /// Compares the value with Equals against the stored value read as T. For instance,
        /// OnlineMode true with no stored key equals the default true, so nothing is written.
        /// Values that differ are stored through ToString.
        /// </summary>
        private void SetSetting<T>(T value, T defaultValue, string key)
        {
            if (!Equals(value, _appSettingsProvider.GetValueOrDefault(key, defaultValue)))
            {
                _appSettingsProvider.SetValue(key, value.ToString());
            }
        }         
        #endregion
    }
}
