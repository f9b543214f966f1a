/*
 * Backs the agent's main window: commands that open the about, update, settings and activation
 * dialogs, show the player window or close the application, plus the state the window binds to
 * (devices, filtered logs, license tooltip, download progress, health, schedule history). Events
 * from the device manager, download service and queue, device info provider, scheduler and update
 * service, and pub/sub messages, feed that state; the property-change handlers hand their work to
 * the UI dispatcher before touching bindable properties. The player window is held only through a
 * weak reference, and GetPlayerWindow is the one check, used by showing, restarting, previewing
 * and the hotkey, for whether a usable player is open. Closing runs once, guarded by a flag, and
 * removes event and message subscriptions before shutting the application down.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common.Resources;
using Localization = RALDATIA.Common.Resources.Localization;
using NLog;
using Unity;
using RALDATIA.UI.Common;
using System.Diagnostics;
using System.Windows.Data;
using RALDATIA.Agent.Helpers;
using RALDATIA.Agent.NLog;
using RALDATIA.Agent.Views;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Agent.GalraNoClient;
using System.Threading.Tasks;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Player;
using Microsoft.Win32;
using GalraNo.DeviceManagement.Abstractions.Models;
using RALDATIA.Agent.Services;
using RALDATIA.Services;
using RALDATIA.Services.Implementations;
using RALDATIA.Services.UI.Views;
using PubSub;
using RALDATIA.Messages;
using RALDATIA.WINAPI;

#pragma warning disable 67

namespace RALDATIA.Agent.ViewModels
{
    /// <summary>
    /// All collaborators come through the constructor; the Lazy ones are only created when their
    /// Value is first read, which happens only in the time-change and device-activation handlers.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        public const string StartMinimizedToSysTrayKey = "Application.StartMinimizedToSysTray";

        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly IDeviceManager _deviceManager;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private readonly IUnityContainer _unityContainer;

        private readonly IHealthService _healthService;
        private readonly GalraNoUrlHelper _galraNoUrlHelper;

        private readonly IDeviceInfoProvider _deviceInfoProvider;

        /// <summary>
        /// Value is read only in OnSystemEventsTimeChanged and OnActivateNewDeviceExecute, so these
        /// services are not built until one of those runs.
        /// </summary>
        private readonly Lazy<SendLogsService> _sendLogsService;
        private readonly Lazy<IFailedRequestsService> _failedRequestsService;
        private readonly Lazy<IHeartBeatService> _heartBeatService;

        private readonly IUpdateService _updateService;
        private readonly IDownloadService _downloadService;
        private readonly IPlannedScheduleService _scheduleHelper;
        private readonly Lazy<IDeviceInfoManager> _deviceInfoManager;
        
        private readonly ISubscriber _subscriber;

        private readonly IScreenLockService _screenLock;
        private readonly ICommunicationDataManager _communicationDataManager;
        private readonly IActivationService _activationService;

        /// <summary>
        /// Its LogEntries collection is the source of _logView; the view's filter reads ErrorsOnly
        /// each time it runs, which is why the ErrorsOnly setter refreshes the view.
        /// </summary>
        private readonly CustomMemoryTarget _nLogTarget;
        private bool _errorsOnly;
        private readonly ICollectionView _logView;

        /// <summary>
        /// A weak reference does not keep a player window alive after it is released;
        /// GetPlayerWindow also checks IsClosed, because a closed window can still be reachable.
        /// </summary>
        private WeakReference<PlayerWindow> _playerWindow;

        private string _warningMessage;
        private string _licenseStatusTooltip;
        private string _deviceName;
        private int _downloadProgressPercent;
        private bool _showDownloadScheduleProgress;
        private PlannedScheduleItem _currentContentItem;
        private int _contentSelectedIndex;
        private bool _isNewVersionAvailable;
        private bool _minimizeMainWindowRequest;
        private bool _bringToForegroundMainWindowRequest;
        /// <summary>
        /// Set on the first Close so that later Close commands return at once instead of
        /// unsubscribing and shutting down again.
        /// </summary>
        private bool _isShutdownInProcess;

        public MainWindowViewModel(IDeviceManager deviceManager,
            IAppSettingsProvider appSettingsProvider,
            CustomMemoryTarget nLogTarget,
            IUnityContainer unityContainer,
            IDownloadService downloadService,
            IDownloadQueue downloadQueue,
            IHealthService healthService,
            IUpdateService updateService,
            IDeviceInfoProvider deviceInfoProvider,
            IScheduler scheduler,
            IPlannedScheduleService scheduleHelper,
            GalraNoUrlHelper galraNoUrlHelper,
            Lazy<SendLogsService> sendLogsService,
            Lazy<IFailedRequestsService> failedRequestsService,
            Lazy<IHeartBeatService> heartBeatService,
            Lazy<IDeviceInfoManager> deviceInfoManager,
            ISubscriber subscriber,
            IScreenLockService screenLock,
            ICommunicationDataManager communicationDataManager,
            IActivationService activationService
            )
        {
            _nLogTarget = nLogTarget;
            // GetDefaultView returns the same shared view for the same collection, so the filter
            // set here applies to every binding that uses that default view.
            _logView = CollectionViewSource.GetDefaultView(_nLogTarget.LogEntries);
            // With ErrorsOnly false every entry passes; with it true only Error and Fatal entries
            // pass, so a Warn entry is hidden.
            _logView.Filter = l => !ErrorsOnly || ((LogEntry) l).LogLevel.In(LogLevel.Error, LogLevel.Fatal);

            _unityContainer = unityContainer;
            _downloadService = downloadService;
            _downloadService.ContentPreviewDownloaded += OnContentPreviewDownloaded;

            _deviceManager = deviceManager;
            // Both the initial load and later changes go to the same handler, which rebuilds the
            // filtered device view.
            _deviceManager.DevicesLoadedEvent += OnDevicesLoaded;
            _deviceManager.DevicesChanged += OnDevicesLoaded;

            _appSettingsProvider = appSettingsProvider;

            _healthService = healthService;

            _galraNoUrlHelper = galraNoUrlHelper;

            _deviceInfoProvider = deviceInfoProvider;

            _sendLogsService = sendLogsService;
            _failedRequestsService = failedRequestsService;
            _heartBeatService = heartBeatService;

            _updateService = updateService;

            _deviceInfoManager = deviceInfoManager;

            _subscriber = subscriber;

            _scheduleHelper = scheduleHelper;
            _screenLock = screenLock;
            _communicationDataManager = communicationDataManager;
            _activationService = activationService;
            deviceInfoProvider.OnDeviceLicenseStatusChanged += OnDeviceLicenseStatusChanged;

            scheduler.PropertyChanged += OnSchedulerPropertyChanged;

            // Fills the tooltip from the provider's current values so the window shows a status
            // before any change event arrives.
            UpdateLicenseLabels(deviceInfoProvider.DeviceLicenseExpiration, deviceInfoProvider.DeviceLicenseStatus, deviceInfoProvider.DeviceLicenseName);

            DeviceName = deviceInfoProvider.Name;

            WindowLoaded = new DelegateCommand(OnWindowLoaded);
            Close = new DelegateCommand(OnCloseExecute);
            Hide = new DelegateCommand(OnHideExecute);

            // The command can only execute when KioskModeHelper allows it for the current
            // settings.
            ShowLogs = new DelegateCommand(OnShowLogsExecute, x=>KioskModeHelper.CanExecuteCommandIfKioskMode(appSettingsProvider));
            ShowPlayerCommand = new DelegateCommand<IWindow>(OnShowPlayerExecute);
            SettingsCommand = new DelegateCommand<IWindow>(OnSettingsExecute);
            ActivateNewDeviceCommand = new DelegateCommand<IWindow>(OnActivateNewDeviceExecute);
            About = new DelegateCommand<IWindow>(OnAboutExecute);
            CheckUpdates = new DelegateCommand<IWindow>(OnCheckUpdatesExecute);
            ClearLogs = new DelegateCommand(OnClearLogs);

            // Read once here; later changes to the setting do not update this property.
            OnlineMode = Startup.GetIsApplicationOnlineMode(appSettingsProvider);

            // If devices are not loaded yet, FilteredDevices stays null until DevicesLoadedEvent
            // reaches OnDevicesLoaded.
            if (_deviceManager.DevicesLoaded)
            {
                FilteredDevices = CollectionViewSource.GetDefaultView(this.Devices);
                FilteredDevices.Filter = DeviceFilter;
            }

            // When there is no queue, the download progress properties keep their initial zero
            // values.
            if (downloadQueue != null)
            {
                downloadQueue.DownloadProgressChanged += OnDownloadProgressChanged;
            }

            if (_updateService != null)
            {
                // Takes the last known state so the flag is set without waiting for the next
                // NewVersionAvailable event.
                IsNewVersionAvailable = _updateService.NewVersionAvailableLastState;
                _updateService.NewVersionAvailable += OnNewVersionAvailable;
            }

            deviceInfoProvider.PropertyChanged += DeviceInfoProviderOnPropertyChanged;
            // Loads the schedule items and picks the current one, so the history is filled before
            // the first Schedule change.
            FillContentHistory();

            _subscriber.Subscribe<MinimizeMainWindow>(this, OnMinimizeMainWindow);
            _subscriber.Subscribe<HealthChangedMessage>(this, OnHealthChanged);
            _subscriber.Subscribe<RestartPlaybackMessage>(this, OnRestartPlayback);
            
            SystemEvents.TimeChanged += OnSystemEventsTimeChanged;

            // The gesture text comes from settings, with "ctrl,t" used both as the setting default
            // and as the parser's fallback.
            var gesture = appSettingsProvider.GetValueOrDefault<string>("Application.BringToForegroundGestureKey", "ctrl,t");
            ModifierKeys modifierKeys = default;
            Key key = default;
            GestureParser.Parse(gesture, "ctrl,t", out modifierKeys, out key);
            // When parsing yields Key.None no hotkey is registered and _showMainWindowKey stays
            // null, which is why closing disposes it with a null check.
            if (key != Key.None)
            {
                _showMainWindowKey = new HotKey(key, modifierKeys, OnKeyCtrlTPressed, true);
            }
        }

        /// <summary>
        /// As an async void event handler, any exception must be caught here, because nothing
        /// awaits it to observe a failure.
        /// </summary>
        private async void OnSystemEventsTimeChanged(object sender, EventArgs e)
        {
            try
            {
                // Clears cached time zone data first so the runtime info sent next reflects the
                // changed system time settings.
                TimeZoneInfo.ClearCachedData();
                await _heartBeatService.Value.SendRuntimeInfo();
            }
            catch (Exception exception)
            {
                _logger.Error(exception, "OnSystemEventsTimeChanged exception");
            }
        }

        private void OnDeviceLicenseStatusChanged(object sender, DeviceLicenseStatusChangedArgs e)
        {
            UpdateLicenseLabels(e.DeviceLicenseExpiration, e.DeviceLicenseStatus, e.LicenseName);
        }

        /// <summary>
        /// The tooltip is reset first, so any status the switch does not list ends with an empty
        /// tooltip.
        /// </summary>
        private void UpdateLicenseLabels(DateTime? expiredDate, DeviceLicenseStatus deviceLicenseStatus, string licenseName)
        {
            LicenseStatusToolTip = String.Empty;
            switch (deviceLicenseStatus)
            {
                case DeviceLicenseStatus.NotFound:
                    LicenseStatusToolTip = Localization.LicNotFound;
                    break;
                case DeviceLicenseStatus.Expired:
                    // The asserts record that Expired and ExpiredInSoon statuses arrive together
                    // with an expiration date, which both messages format.
                    System.Diagnostics.Debug.Assert(expiredDate != null, "expiredDate != null");
                    LicenseStatusToolTip = Localization.LicExpiredF.FormatWith(expiredDate.Value.ToDateString());
                    break;
                case DeviceLicenseStatus.ExpiredInSoon:
                    System.Diagnostics.Debug.Assert(expiredDate != null, "expiredDate != null");
                    LicenseStatusToolTip = Localization.LicExpiredInSoonF.FormatWith(licenseName, expiredDate.Value.ToDateString());
                    break;
            }
        }

        public ICommand Close { get; }
        public ICommand Hide { get; }
        public ICommand About { get; }
        public ICommand CheckUpdates { get; }
        public ICommand ShowLogs { get; }
        public ICommand ShowPlayerCommand { get; }
        public ICommand SettingsCommand { get; }
        public ICommand ActivateNewDeviceCommand { get; }
        public ICommand WindowLoaded { get; }
        public ICommand ClearLogs { get; }

        /// <summary>
        /// Replaced, not updated, by OnDevicesLoaded, so bindings are notified by name when it
        /// changes.
        /// </summary>
        public ICollectionView FilteredDevices { get; private set; }

        /// <summary>
        /// Read live from the device manager on each access rather than copied here.
        /// </summary>
        public IReadOnlyCollection<IDevice> Devices => _deviceManager.Devices;

        public ObservableCollection<LogEntry> LogEntries => _nLogTarget.LogEntries;

        public string DeviceName
        {
            get => _deviceName;
            private set => SetProperty(ref _deviceName, value);
        }

        public bool OnlineMode { get; set; }
        public bool IsShutdown { get; set; }

        private bool _autoScroll = true;

        public bool AutoScroll
        {
            get => _autoScroll;
            set => SetProperty(ref _autoScroll, value);
        }

        public bool ErrorsOnly
        {
            get => _errorsOnly;
            // Refreshing the view re-runs its filter, which reads the new ErrorsOnly value.
            set => SetProperty(ref _errorsOnly, value, () => _logView.Refresh());
        }

        public string WarningMessage
        {
            get => _warningMessage;
            set => SetProperty(ref _warningMessage, value);
        }

        public string LicenseStatusToolTip
        {
            get => _licenseStatusTooltip;
            set => SetProperty(ref _licenseStatusTooltip, value);
        }

        public int DownloadProgressPercent
        {
            get => _downloadProgressPercent;
            private set => SetProperty(ref _downloadProgressPercent, value);
        }

        /// <summary>
        /// These two have no notification of their own; OnDownloadProgressChanged raises
        /// PropertyChanged for them by name after setting them.
        /// </summary>
        public int DownloadProgressMaximum { get; set; }
        public int DownloadProgressValue { get; set; }

        /// <summary>
        /// The four health properties pass straight through to the health service and are
        /// re-announced together by OnHealthChanged.
        /// </summary>
        public HealthState AgentState => _healthService.AgentState;

        public string AgentStateMessage => _healthService.AgentStateMessage;

        public HealthState PlatformState => _healthService.PlatformState;

        public string PlatformStateMessage => _healthService.PlatformStateMessage;

        public bool IsNewVersionAvailable
        {
            get => _isNewVersionAvailable;
            set => SetProperty(ref _isNewVersionAvailable, value);
        }

        /// <summary>
        /// Set to true by both the Hide command and the MinimizeMainWindow message; the window
        /// reacts through its binding.
        /// </summary>
        public bool MinimizeMainWindowRequest
        {
            get => _minimizeMainWindowRequest;
            set => SetProperty(ref _minimizeMainWindowRequest, value);
        }

        /// <summary>
        /// Set to true by the global hotkey, and only while no player window is open.
        /// </summary>
        public bool BringToForegroundMainWindowRequest
        {
            get => _bringToForegroundMainWindowRequest;
            set => SetProperty(ref _bringToForegroundMainWindowRequest, value);
        }

        public IAppSettingsProvider ApplicationSettings => _appSettingsProvider;
        public ObservableCollection<PlannedScheduleItem> ContentHistory { get; } = new ObservableCollection<PlannedScheduleItem>();

        public bool ShowDownloadScheduleProgress
        {
            get => _showDownloadScheduleProgress;
            set => SetProperty(ref _showDownloadScheduleProgress, value);
        }

        public PlannedScheduleItem CurrentContentItem
        {
            get => _currentContentItem;
            set => SetProperty(ref _currentContentItem, value);
        }

        public int ContentSelectedIndex
        {
            get => _contentSelectedIndex;
            set => SetProperty(ref _contentSelectedIndex, value);
        }

        /// <summary>
        /// A new default view is taken and its filter reassigned each time, then FilteredDevices is
        /// announced by name so bindings pick up the new view.
        /// </summary>
        private void OnDevicesLoaded(object sender, EventArgs e)
        {
            FilteredDevices = CollectionViewSource.GetDefaultView(this.Devices);
            FilteredDevices.Filter = DeviceFilter;
            OnPropertyChanged("FilteredDevices");
        }

        /// <summary>
        /// When the setting is on, the player is shown 3000 ms after the main window loads,
        /// maximized, which also locks the screen.
        /// </summary>
        private async void OnWindowLoaded(object o)
        {
            try
            {
                if (_appSettingsProvider.GetValueOrDefault<bool>(SettingsService.ShowPlayerAtStartupKey))
                {
                    await Task.Delay(3000);
                    ShowPlayer(true);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "OnWindowLoaded exception");
            }
        }

        /// <summary>
        /// Maximum 40 and Value 10 give 10*100/40 = 25; integer division truncates, so 1 of 3 gives
        /// 33. With Maximum 0 the percent keeps its previous value and no division happens.
        /// </summary>
        private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            DownloadProgressMaximum = e.Maximum;
            DownloadProgressValue = e.Value;
            if (DownloadProgressMaximum > 0)
            {
                DownloadProgressPercent = (e.Value*100)/DownloadProgressMaximum;
            }

            OnPropertyChanged("DownloadProgressMaximum");
            OnPropertyChanged("DownloadProgressValue");
        }

        private void OnNewVersionAvailable(object sender, NewVersionAvailableEventArgs e)
        {
            IsNewVersionAvailable = e.NewVersionAvailable;
            // The warning appears only when a new version exists and the current user is not an
            // administrator; in every other case it is cleared to an empty string.
            WarningMessage = IsNewVersionAvailable && !IdentityHelper.IsCurrentUserAdmin() ? Localization.UpdReqAdminWarn : String.Empty;
        }

        /// <summary>
        /// Opens the logs folder through the shell, with the working directory set to the temp path
        /// passed through CreateDir.
        /// </summary>
        private void OnShowLogsExecute(object o)
        {
            var path = FilesHelper.LogsFolderPath;
            var currentFolderPath = Path.GetTempPath().CreateDir();
            Process.Start(new ProcessStartInfo(path)
            {
                UseShellExecute = true,
                WorkingDirectory = currentFolderPath
            });
        }

        private void OnShowPlayerExecute(IWindow window)
        {
            ShowPlayer(false);
        }

        /// <summary>
        /// An open player is only activated, so maximize and startPlay are ignored in that case;
        /// otherwise a new window is resolved from the container, shown, optionally started and
        /// locked, and only then stored as the weak reference.
        /// </summary>
        private void ShowPlayer(bool maximize, bool startPlay = true)
        {
            var playerWindow = GetPlayerWindow();
            if (playerWindow != null)
            {
                playerWindow.Activate();
            }
            else
            {
                playerWindow = (PlayerWindow)_unityContainer.Resolve<IWindow>("PlayerWindow");

                playerWindow.Show();

                if (startPlay)
                {
                    playerWindow.ViewModel.StartScheduler();
                }

                if (maximize)
                {
                    _screenLock.Lock(playerWindow);
                }

                _playerWindow = new WeakReference<PlayerWindow>(playerWindow);
            }
        }

        /// <summary>
        /// Returns null when no window was created, the window was collected, or it reports
        /// IsClosed.
        /// </summary>
        private PlayerWindow? GetPlayerWindow()
        {
            if (_playerWindow != null && _playerWindow.TryGetTarget(out PlayerWindow playerWindow)
                                      && !playerWindow.IsClosed)
            {
                return playerWindow;
            }
            return null;
        }

        private void OnRestartPlayback(RestartPlaybackMessage message)
        {
            // Dispatcher.Invoke runs the restart on the UI thread and blocks the caller until it
            // finishes, since it closes and opens windows.
            Application.Current.Dispatcher.Invoke(RestartPlayback);
        }

        /// <summary>
        /// A maximized player counts as locked and is unlocked before it closes; ShowPlayer then
        /// builds a new window only because GetPlayerWindow no longer returns the closed one.
        /// </summary>
        private void RestartPlayback()
        {
            var playerWindow = GetPlayerWindow();

            if (playerWindow != null)
            {
                // Maximized state is taken as the sign that ShowPlayer locked the screen for this
                // window.
                var isLocked = playerWindow.PlayerWindowState == WindowState.Maximized;
                if (isLocked)
                {
                    _screenLock.Unlock();
                }

                _logger.Info("Restart player window.");
                playerWindow.Close();
            }
            else
            {
                _logger.Info("Open player window.");
            }
            // Runs in both branches, so a restart with no player open simply opens a locked,
            // playing one.
            ShowPlayer(true);
        }

        private void OnContentPreviewDownloaded(object sender, ContentPreviewDownloadedEventArgs e)
        {
            // Acts only when no player window is open: it opens one without starting the scheduler
            // or locking the screen, plays the preview, then activates it; with a player already
            // open this handler does nothing.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var playerWindow = GetPlayerWindow();
                if (playerWindow == null)
                {
                    ShowPlayer(false, false);
                    GetPlayerWindow().ViewModel.PlayPreviewContent(e.ContentType, e.ContentId, e.OriginalContentId);
                    GetPlayerWindow().Activate();
                }
            });
        }

        /// <summary>
        /// The about dialog is modal and owned by the window passed as the command parameter.
        /// </summary>
        private void OnAboutExecute(IWindow window)
        {
            IWindow aboutWindow = _unityContainer.Resolve<IWindow>("AboutWindow");
            aboutWindow.WindowOwner = window;
            aboutWindow.ShowDialog();
        }

        /// <summary>
        /// Same pattern as About: a container-resolved modal dialog owned by the calling window.
        /// </summary>
        private void OnCheckUpdatesExecute(IWindow window)
        {
            IWindow updateWindow = _unityContainer.Resolve<IWindow>("UpdateWindow");
            updateWindow.WindowOwner = window;
            updateWindow.ShowDialog();
        }

        private void OnClearLogs()
        {
            // Clearing the source collection also empties the filtered log view built on it.
            _nLogTarget.LogEntries.Clear();
            bool testKeyIsDown = Keyboard.IsKeyDown(Key.D);
            if (testKeyIsDown)
            {
                throw new InvalidOperationException("Test exception");
            }
        }

        /// <summary>
        /// A dialog result of true with RestartRequired flags the provider and shuts the
        /// application down; any other result can instead chain into device activation with the
        /// same owner window.
        /// </summary>
        private void OnSettingsExecute(IWindow window)
        {
            IWindow settingsWindow = _unityContainer.Resolve<IWindow>("SettingsWindow");
            settingsWindow.WindowOwner = window;

            // The view model is taken before ShowDialog so its flags can be read after the dialog
            // closes.
            var viewModel = ((SettingsWindow) settingsWindow).ViewModel;
            if (settingsWindow.ShowDialog() == true)
            {
                if (viewModel.RestartRequired)
                {
                    _deviceInfoProvider.RestartRequired = true;
                    Application.Current.Shutdown();
                }
            }
            else
            {
                if (viewModel.StartActivateNewDeviceRequired)
                {
                    OnActivateNewDeviceExecute(window);
                }
            }
        }

        /// <summary>
        /// async void command handler, so every failure is caught and logged here rather than lost.
        /// </summary>
        private async void OnActivateNewDeviceExecute(IWindow? window)
        {
            try
            {
                var activationWindow =
                    (ActivationWindow) _unityContainer.Resolve<IWindow>("ActivationWindow");

                activationWindow.WindowOwner = window;
                
                // The dialog calls this function with the code the user enters; the activation
                // service does the actual request.
                activationWindow.ViewModel.ActivationFunction =
                    activationCode => _activationService.Activate(activationCode);

                activationWindow.ViewModel.SetSplashImageSourcePath("pack://application:,,,/;component/Images/splash.png");

                // Only a true dialog result applies the new device: queued failed requests and log
                // items are cleared, runtime data is cleaned up for the new id, and the id is
                // stored before device info is reloaded.
                if (activationWindow.ShowDialog() == true)
                {
                    var activationResponse = activationWindow.ViewModel.ActivationResponse;
                    var newDeviceId = activationResponse.DeviceId;
                    _failedRequestsService.Value.ClearRequests();
                    _sendLogsService.Value.ClearLogItems();
                    CleanupService.CleanupRuntimeDataIfNecessary(newDeviceId, _galraNoUrlHelper.GetBaseUrl());
                    _appSettingsProvider.SetValue("Application.DeviceId", newDeviceId.ToString());
                    
                    // Tokens are stored only when a refresh token came back; otherwise the
                    // existing tokens stay in place.
                    if (!String.IsNullOrEmpty(activationResponse.Tokens.RefreshToken))
                    {
                        _deviceInfoProvider.SetRefreshToken(activationResponse.Tokens.RefreshToken);
                        _communicationDataManager.AccessToken = activationResponse.Tokens.AccessToken;
                    }
                    
                    // Both awaits run after the new device id and tokens are saved, so they happen
                    // under the new identity.
                    await _deviceInfoManager.Value.ReloadDeviceInfo();
                    await _heartBeatService.Value.SendRuntimeInfo();
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "OnActivateNewDeviceExecute exception");
            }
        }

        /// <summary>
        /// Removes subscriptions, the hotkey and the time-change handler, then shuts down the Cef
        /// helper before the application itself.
        /// </summary>
        private void OnCloseExecute(object o)
        {
            if (_isShutdownInProcess)
            {
                return;
            }

            _isShutdownInProcess = true;
            _subscriber.Unsubscribe(this);
            _updateService.NewVersionAvailable -= OnNewVersionAvailable;
            _downloadService.ContentPreviewDownloaded -= OnContentPreviewDownloaded;
            _deviceInfoProvider.OnDeviceLicenseStatusChanged -= OnDeviceLicenseStatusChanged;
            _showMainWindowKey?.Dispose();
            SystemEvents.TimeChanged -= OnSystemEventsTimeChanged;
            
            RALDATIA.Player.CefHelper.Shutdown();

            LogManager.GetCurrentClassLogger().Debug("OnCloseExecute");
            Application.Current.Shutdown();
        }

        private void OnHideExecute(object o)
        {
            this.MinimizeMainWindowRequest = true;
        }

        private void DeviceInfoProviderOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // BeginInvoke queues the work on the UI thread without waiting; property names are
            // matched as strings and any other name is ignored.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (e.PropertyName)
                {
                    case "Name":
                        DeviceName = _deviceInfoProvider.Name;
                        break;
                    case "Schedule":
                        FillContentHistory();
                        break;
                    case "ScheduleInUpdating":
                        ShowDownloadScheduleProgress = _deviceInfoProvider.ScheduleInUpdating;
                        break;
                }
            }));
        }

        private void OnSchedulerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only CurrentScheduleItem matters here, and it just reselects the current item
            // without reloading the list.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    switch (e.PropertyName)
                    {
                        case "CurrentScheduleItem":
                            FillContentHistory(false);
                            break;
                    }
                }));
        }

        /// <summary>
        /// Hides devices that the device manager lists as autodetected; items that are not IDevice
        /// always pass.
        /// </summary>
        private bool DeviceFilter(object item)
        {
            var device = item as IDevice;
            if (device != null)
            {
                var deviceIsAutodetected = _deviceManager.AutodetectedDevices.Contains(device);
                return !deviceIsAutodetected;
            }

            return true;
        }

        /// <summary>
        /// With refresh false the list is kept and only CurrentContentItem is recomputed, which is
        /// what scheduler changes need.
        /// </summary>
        private void FillContentHistory(bool refresh = true)
        {
            if (refresh)
            {
                ContentHistory.Clear();
                var range = _scheduleHelper.GetScheduleExItems();
                foreach (var scheduleItem in range)
                {
                    ContentHistory.Add(scheduleItem);
                }
            }
            // The current item is the first where Start <= now < End, so an item running 10:00 to
            // 11:00 is no longer current at exactly 11:00; with no match the result is null.
            CurrentContentItem = ContentHistory.FirstOrDefault(x => x.Start <= DateTime.Now && DateTime.Now < x.End);
        }

        #region Handlers

        void OnMinimizeMainWindow(MinimizeMainWindow message)
        {
            this.MinimizeMainWindowRequest = true;
        }

        /// <summary>
        /// The health values live in the health service, so a change message only needs to
        /// re-announce the four pass-through properties.
        /// </summary>
        void OnHealthChanged(HealthChangedMessage message)
        {
            OnPropertyChanged("AgentState");
            OnPropertyChanged("AgentStateMessage");
            OnPropertyChanged("PlatformState");
            OnPropertyChanged("PlatformStateMessage");
        }

        #endregion

        #region Global hotkey

        private readonly HotKey? _showMainWindowKey;

        /// <summary>
        /// The hotkey brings the main window forward only while no player window is open; with a
        /// player shown it does nothing.
        /// </summary>
        private void OnKeyCtrlTPressed(HotKey hotKey)
        {
            if (GetPlayerWindow() == null)
            {
                this.BringToForegroundMainWindowRequest = true;
            }
        }
        #endregion

    }
}
