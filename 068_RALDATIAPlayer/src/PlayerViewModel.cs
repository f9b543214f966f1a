/*
 * Builds the player window's view model: it takes play items from the scheduler and from preview,
 * update, device-variable and CRON events, and turns each one into a content player resolved from
 * the Unity container and run on the WPF dispatcher. The last scheduler item is kept so it can be
 * replayed when content or variables change, a preview stops, no newer version is found, or the
 * restart timer fires, while a running preview holds back scheduler items until it is stopped. A
 * task bar for external applications opens and closes with the manager's collection and follows
 * the player window, which outside shell mode can hide the Windows taskbar or end explorer and
 * bring them back later. A five-second timer pulls the player back to the foreground, reports
 * repeated focus loss and asks the main window to minimise. SetPlayerWindow has to run before
 * anything touches the window, and WindowClosedCommand undoes the constructor's subscriptions.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Player.ContentPlayer;
using RALDATIA.Player.ContentPlayer.BlankType;
using RALDATIA.Common;
using RALDATIA.Agent.Services;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Services.Models;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Agent.Shared.Enums;
using NLog;
using PubSub;
using System.Collections.Generic;
using RALDATIA.Common.Extensions;
using RALDATIA.Common.Resources;
using RALDATIA.Messages;
using RALDATIA.Player.ClosePriorityContentButton;
using RALDATIA.Player.ExternalApplicationsTaskBar;
using RALDATIA.UI.Common;
using RALDATIA.WINAPI;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using Quartz;
using Unity;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Constants;
using Environment = System.Environment;
using IScheduler = RALDATIA.Agent.Shared.Interfaces.IScheduler;
using Localization = RALDATIA.Common.Resources.Localization;

namespace RALDATIA.Player
{
    public class PlayerViewModel : ObservableObject
    {
        // Minimum interval between scheduled content restarts
        private const int ContentRestartMinIntervalMinutes = 9;

        private readonly IScheduler _scheduler;
        private readonly IUpdateService _updateService;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly IDeviceInfoManager _deviceInfoManager;
        private readonly IDownloadService _downloadService;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly IUnityContainer _container;
        private readonly IUserInteractionService _userInteractionService;
        private readonly IExternalApplicationsManager _externalApplicationsManager;
        private readonly IVirtualKeyboardService _keyboardService;
        private readonly ISubscriber _subscriber;
        private readonly IPublisher _publisher;
        private readonly IDeviceEventReporter _deviceEventReporter;
        private ExternalApplicationsTaskBar.ExternalApplicationsTaskBar _externalApplicationsTaskBar;

        // In shell mode explorer.exe is the desktop shell: it must keep running, and the shell's
        // own taskbar must not be hidden.
        private bool _explorerKilled;
        /// <summary>
        /// Set once the Windows taskbar is hidden for a maximized player, and never cleared, so
        /// every later restore outside shell mode calls ShowTaskbar again.
        /// </summary>
        private bool _taskBarHidden;
        private ClosePriorityContentButton.ClosePriorityContentButton _closePriorityContentButton;

        private IWindow _playerWindow;
        private BasePlayer _player;
        private string _windowTitle;
        private bool _topMost;
        private bool _isPreviewPlaying;
        private bool _wall;
        private bool _windowsTouchGesturesEnabled;
        /// <summary>
        /// Last item raised by the scheduler, stored even while a preview plays; it is replayed on
        /// content, variable and version events, by the CRON restart and when a preview stops.
        /// </summary>
        private PlayItemEventArgs _lastPlayItem;
        /// <summary>
        /// Counts foreign windows that took the foreground, so a burst of them and a later recovery
        /// can be reported as device events.
        /// </summary>
        private readonly PlayWindowFocusTracker _focusTracker;
        private readonly DispatcherTimer _checkForegroundApplicationTimer;
        private readonly DispatcherTimer _switchWindowNormalMax;
        private readonly DispatcherTimer _contentRestartTimer;
        /// <summary>
        /// How long the user may stay idle before a maximized main window is asked to minimise;
        /// defaults to one minute.
        /// </summary>
        private readonly TimeSpan _minimizeMainWindowIdleTime;
        private readonly bool _grabFocusInFullScreenMode;
        private readonly bool _externalApplicationsKillExplorer;
        private readonly bool _externalApplicationsHideTaskbar;
        private readonly bool _shellMode;
        /// <summary>
        /// Stays null when no expression is configured or it fails to parse, and then no restart
        /// timer exists.
        /// </summary>
        private readonly CronExpression _contentRestartCronExpression;

        public PlayerViewModel(IScheduler scheduler,
            IUpdateService updateService,
            IDeviceInfoProvider deviceInfoProvider,
            IDownloadService downloadService,
            IDeviceInfoManager deviceInfoManager,
            IUnityContainer container,
            IScreenLockService screenLock,
            IUserInteractionService userInteractionService,
            IAppSettingsProvider appSettings,
            IExternalApplicationsManager externalApplicationsManager,
            ISubscriber subscriber, IAppSettingsProvider appSettingsProvider,
            IPublisher publisher, IVirtualKeyboardService keyboardService, IDeviceEventReporter deviceEventReporter)
        {
            _scheduler = scheduler;
            _updateService = updateService;
            _deviceInfoProvider = deviceInfoProvider;
            // The scheduler may raise PlayItem off the UI thread, which is why OnPlayUrl marshals
            // its UI work through the dispatcher.
            _scheduler.PlayItem += OnPlayUrl;
            _scheduler.PropertyChanged += OnSchedulerPropertyChanged;
            ScreenLock = screenLock;
            _userInteractionService = userInteractionService;
            _updateService.NewVersionAvailable += UpdateService_OnNewVersionAvailable;
            _deviceInfoProvider.OnDeviceLicenseStatusChanged += OnDeviceLicenseStatusChanged;
            _container = container;
            // The background audio singleton is created with the first player, on the UI thread.
            BackgroundAudio.BackgroundAudioPlayer.CheckInstance(_container);
            WindowClosedCommand = new DelegateCommand(WindowClosedExecute);
            WindowClosingCommand = new DelegateCommand(WindowClosingExecute);
            InteractionCommand = new DelegateCommand(InteractionCommandExecute);
            // These three window settings come from the settings provider resolved from the
            // container, while the rest use the injected provider.
            var settingsProvider = _container.Resolve<IAppSettingsProvider>();
            Wall = settingsProvider.GetValueOrDefault("Application.Wall", false);
            WindowsTouchGesturesEnabled = settingsProvider.GetValueOrDefault("Application.WindowsTouchGesturesEnabled", false);
            RefreshPlayerWindowState = settingsProvider.GetValueOrDefault("Player.RefreshWindowState", false);
            _minimizeMainWindowIdleTime = appSettingsProvider.GetValueOrDefault("Player.MinimizeMainWindowIdleTime", TimeSpan.FromMinutes(1));
            _grabFocusInFullScreenMode = appSettingsProvider.GetValueOrDefault("Player.GrabFocusInFullScreenMode", true);
            _externalApplicationsKillExplorer = appSettingsProvider.GetValueOrDefault("Player.ExternalApplicationsKillExplorer", false);
            _externalApplicationsHideTaskbar = appSettingsProvider.GetValueOrDefault("Player.ExternalApplicationsHideTaskbar", true);
            _shellMode = appSettingsProvider.GetValueOrDefault("Application.RunPlayerInKioskMode", false);
            _focusTracker = new PlayWindowFocusTracker();
            _deviceInfoManager = deviceInfoManager;
            _deviceInfoManager.StopPreviewRequested += OnStopPreviewRequested;
            _deviceInfoManager.DeviceVariablesUpdated += OnDeviceVariablesUpdated;
            _downloadService = downloadService;
            _downloadService.ContentPreviewDownloaded += OnContentPreviewDownloaded;
            _downloadService.ContentUpdated += OnDownloadServiceContentUpdated;
            ApplicationSettings = appSettings;
            _externalApplicationsManager = externalApplicationsManager;
            _subscriber = subscriber;
            _publisher = publisher;
            _keyboardService = keyboardService;
            _deviceEventReporter = deviceEventReporter;
            _subscriber.Subscribe<PlayerTopMostRequest>(this, OnPlayerTopMostRequest);
            _externalApplicationsManager.ExternalApplications.CollectionChanged += OnExternalApplicationsCollectionChanged;
            _externalApplicationsManager.FirstItemWillBeAdded += OnExternalApplicationsManagerFirstItemWillBeAdded;
            _checkForegroundApplicationTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
            _checkForegroundApplicationTimer.Tick += OnCheckForegroundWindows;
            // Zero or a negative value means no post-sleep timer is created, and
            // OnSchedulerPropertyChanged then ignores wake-ups.
            var afterSleepSwitchNormalMaxTimeSeconds = settingsProvider.GetValueOrDefault("Player.AfterSleepSwitchNormalMaxTime", 0);
            if (afterSleepSwitchNormalMaxTimeSeconds > 0)
            {
                // For example, a setting of 30 makes the window lock cycle run 30 seconds after
                // the scheduler stops sleeping.
                _switchWindowNormalMax = new DispatcherTimer { Interval = TimeSpan.FromSeconds(afterSleepSwitchNormalMaxTimeSeconds) };
                _switchWindowNormalMax.Tick += OnSwitchNormalMax;
            }

            // Initialize content restart timer
            string contentRestartCronExpression = appSettingsProvider.GetValueOrDefault<string>("Player.ContentRestartCronExpression", String.Empty);
            if (!String.IsNullOrWhiteSpace(contentRestartCronExpression))
            {
                try
                {
                    // A parse failure throws before the timer is created, so _contentRestartTimer
                    // stays null and the catch below only logs it.
                    _contentRestartCronExpression = new CronExpression(contentRestartCronExpression);
                    _contentRestartTimer = new DispatcherTimer();
                    _contentRestartTimer.Tick += OnContentRestartTimerTick;
                    _logger.Info("Content restart scheduler initialized with CRON expression: " + contentRestartCronExpression);
                    // Scheduling starts here, before any item has played; a tick with no stored
                    // item leaves the timer running at the same interval until an item exists.
                    ScheduleNextContentRestart();
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "Failed to parse content restart CRON expression: " + contentRestartCronExpression);
                }
            }
        }

        private void OnExternalApplicationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Handlers are attached to new items and detached from removed ones, so a removed
            // application no longer reopens the bar through its Visible changes.
            if (e.NewItems != null)
                foreach (ExternalApplication newEa in e.NewItems)
                {
                    newEa.PropertyChanged += OnExternalApplicationPropertyChanged;
                }
            if (e.OldItems != null)
                foreach (ExternalApplication oldEa in e.OldItems)
                {
                    oldEa.PropertyChanged -= OnExternalApplicationPropertyChanged;
                }
            OpenOrCloseExternalApplicationsTaskBar();
        }

        /// <summary>
        /// Visible only triggers a re-check; the decision itself is made from the collection's
        /// contents.
        /// </summary>
        private void OnExternalApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Visible")
            {
                OpenOrCloseExternalApplicationsTaskBar();
            }
        }

        /// <summary>
        /// The bar stays open while the collection holds at least one application, whatever that
        /// application's Visible value, and closes once the collection is empty.
        /// </summary>
        private void OpenOrCloseExternalApplicationsTaskBar()
        {
            var visibleApp = _externalApplicationsManager.ExternalApplications.FirstOrDefault();
            if (visibleApp != null)
            {
                _logger.Info($"'{visibleApp.Caption}' app is visible, keep external apps task bar opened.");
                OpenExternalApplicationsTaskBar();
            }
            else
            {
                _logger.Info("Close external apps task bar.");
                CloseExternalTaskBar();
            }
        }

        /// <summary>
        /// Opens the bar before the first application is added, so it already exists when the
        /// collection change arrives.
        /// </summary>
        private void OnExternalApplicationsManagerFirstItemWillBeAdded(object sender, EventArgs e)
        {
           OpenExternalApplicationsTaskBar();
        }

        private void OnPlayerWindowLocationChanged(object? sender, EventArgs e)
        {
            AdjustTaskBarPosition();
            AdjustClosePriorityContentButton();
        }

        private void OnPlayerWindowOnSizeChanged(object? sender, SizeChangedEventArgs e)
        {
            AdjustTaskBarPosition();
            AdjustClosePriorityContentButton();
        }

        /// <summary>
        /// Keeps the external-apps bar glued to the bottom edge of the player window; a minimized
        /// window matches neither branch, so nothing changes then.
        /// </summary>
        private void AdjustTaskBarPosition()
        {
            if (_externalApplicationsTaskBar != null)
            {
                if (((Window)_playerWindow).WindowState == WindowState.Normal)
                {
                    // Example: a normal window at Left 100 and Width 800 gives the bar Left 108
                    // and Width 784, indented 8 on each side.
                    var horizontalIndent = 8;
                    _externalApplicationsTaskBar.Left = _playerWindow.Left + horizontalIndent;
                    _externalApplicationsTaskBar.Top = _playerWindow.Top + _playerWindow.Height - _externalApplicationsTaskBar.Height;
                    _externalApplicationsTaskBar.Width = _playerWindow.Width - horizontalIndent * 2;
                    RestoreTaskBar();
                }
                else if (((Window)_playerWindow).WindowState == WindowState.Maximized)
                {
                    _externalApplicationsTaskBar.Left = 0;
                    // Maximized, the bar spans the full window width and sits at its bottom, with
                    // the Windows taskbar hidden so it does not cover the bar.
                    _externalApplicationsTaskBar.Top = _playerWindow.Height - _externalApplicationsTaskBar.Height;
                    _externalApplicationsTaskBar.Width = _playerWindow.Width;
                    if (_externalApplicationsHideTaskbar && !_shellMode)
                    {
                        TaskbarManager.HideTaskbar();
                        _taskBarHidden = true;
                    }
                    if (_externalApplicationsKillExplorer)
                    {
                        KillExplorer();
                    }
                }
            }
            else
            {
                // With no bar open this restores explorer and the Windows taskbar; both call sites
                // of RestoreTaskBar are in this method, so a restore only happens on a later move
                // or resize.
                RestoreTaskBar();
            }

        }

        private void RestoreTaskBar()
        {
            if (_shellMode)
            {
                // Shell mode: explorer.exe is the desktop shell and must stay running.
                return;
            }

            // Explorer is started again through the shell from the Windows folder, and the flag is
            // cleared so a later maximize can end it again.
            if (_explorerKilled)
            {
                var windowsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                var startInfo = new ProcessStartInfo()
                {
                    FileName = Path.Combine(windowsFolder, "explorer.exe"),
                    WorkingDirectory = windowsFolder,
                    UseShellExecute = true
                };
                Process.Start(startInfo);
                _explorerKilled = false;
            }

            if (_taskBarHidden)
            {
                TaskbarManager.ShowTaskbar();
            }
        }
        
        private void KillExplorer()
        {
            if (_shellMode)
            {
                // Shell mode: killing explorer would remove the device's desktop shell.
                return;
            }

            // The flag keeps repeated maximize or resize events from starting taskkill again while
            // explorer is already down; /f forces the process to end.
            if (!_explorerKilled)
            {
                var startInfo = new ProcessStartInfo()
                {
                    FileName = "taskkill",
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true,
                    Arguments = "/f /im explorer.exe"
                };
                // Process.Start returns without waiting, so the flag is set before taskkill has
                // actually finished.
                Process.Start(startInfo);
                _explorerKilled = true;
            }
        }

        public IAppSettingsProvider ApplicationSettings { get; }

        public ICommand WindowClosedCommand { get; set; }
        public ICommand InteractionCommand { get; set; }

        public string WindowTitle
        {
            get => _windowTitle;
            set => SetProperty(ref _windowTitle, value);
        }

        /// <summary>
        /// Every shown path replaces the player inside a dispatcher call, so the bound value always
        /// changes on the UI thread.
        /// </summary>
        public BasePlayer ContentPlayer
        {
            get => _player;
            set => SetProperty(ref _player, value);
        }

        public bool Wall
        {
            get => _wall;
            set => SetProperty(ref _wall, value);
        }

        public bool WindowsTouchGesturesEnabled
        {
            get => _windowsTouchGesturesEnabled;
            set => SetProperty(ref _windowsTouchGesturesEnabled, value);
        }

        public bool TopMost
        {
            get => _topMost;
            set => SetProperty(ref _topMost, value);
        }

        public IScreenLockService ScreenLock { get; }

        public bool RefreshPlayerWindowState { get; }

        /// <summary>
        /// Statuses above NotAssigned are ignored; at or below it the running player is stopped,
        /// disposed and removed on the UI thread.
        /// </summary>
        private void OnDeviceLicenseStatusChanged(object sender, DeviceLicenseStatusChangedArgs e)
        {
            if (e.DeviceLicenseStatus > DeviceLicenseStatus.NotAssigned)
            {
                return;
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                ContentPlayer?.Stop();
                ContentPlayer?.Dispose();
                ContentPlayer = null;
            });
        }

        /// <summary>
        /// Only the "no newer version" outcome replays the last item; a null item is ignored by
        /// OnPlayUrl.
        /// </summary>
        private void UpdateService_OnNewVersionAvailable(object sender, NewVersionAvailableEventArgs e)
        {
            if (!e.NewVersionAvailable)
            {
                OnPlayUrl(this, _lastPlayItem);
            }
        }

        private void OnContentPreviewDownloaded(object sender, ContentPreviewDownloadedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
                PlayPreviewContent(e.ContentType, e.ContentId, e.OriginalContentId));
        }

        /// <summary>
        /// The flag makes OnPlayUrl ignore scheduler items until OnStopPreviewRequested clears it.
        /// The window must already be set by SetPlayerWindow, and playback uses originalContentId
        /// with the Preview play type and no content parameter.
        /// </summary>
        public void PlayPreviewContent(ContentType contentType, Guid contentId, Guid originalContentId)
        {
            _isPreviewPlaying = true;
            _playerWindow.Activate();

            Application.Current.Dispatcher.Invoke(() =>
                PlayContent(contentType, originalContentId, null, ContentPlayType.Preview));
        }

        private void OnPlayUrl(object sender, PlayItemEventArgs e)
        {
            try
            {
                // The item is stored before the preview check so that stopping the preview can
                // resume exactly this item.
                _lastPlayItem = e;
                if (_isPreviewPlaying)
                {
                    return;
                }
                // A null item or an unlicensed device leaves the current player untouched.
                if (e == null || _deviceInfoProvider.DeviceLicenseStatus <= DeviceLicenseStatus.NotAssigned)
                {
                    return;
                }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Any close button from a previous item is removed before the new content
                    // starts, on the UI thread that owns it.
                    if (_closePriorityContentButton != null)
                    {
                        _closePriorityContentButton.Close();
                        _closePriorityContentButton = null;
                    }
                });
                // Both special ids show a blank player with a localised text instead of content:
                // the blank page text for no item, the non-working-hours text otherwise.
                if (e.ContentId.In(PlayItemEventArgs.NoItemContentIdValue, PlayItemEventArgs.OutOfWorkingHoursContentIdValue))
                {
                    StopPlayer();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var blankPlayer = _container.Resolve<BlankTypePlayer>();
                        blankPlayer.Text = e.ContentId == PlayItemEventArgs.NoItemContentIdValue ? Localization.BlankPageText : Localization.NonWorkingHoursPlayerText;
                        ContentPlayer = blankPlayer;
                    });
                    return;
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    PlayContent(e.ContentType, e.ContentId, e.ContentParameter, e.ContentPlayType);

                    // A closable item gets a close button owned by the player window and placed at
                    // once, because later placement happens only on window move or resize.
                    if (e.AllowClosing)
                    {
                        _closePriorityContentButton = _container.Resolve<ClosePriorityContentButton.ClosePriorityContentButton>();
                        _closePriorityContentButton.WindowOwner = _playerWindow;
                        _closePriorityContentButton.Show();
                        AdjustClosePriorityContentButton();
                    }
                });
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error process PlayUrl. Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Centres the button horizontally near the bottom of the player. Example: window Left 100,
        /// Width 1920, Top 0, Height 1080 and button 200 by 60 give Left 960 and Top 1000, 20 above
        /// the edge.
        /// </summary>
        private void AdjustClosePriorityContentButton()
        {
            if (_closePriorityContentButton != null)
            {
                _closePriorityContentButton.Left = _playerWindow.Left + (_playerWindow.Width - _closePriorityContentButton.Width) / 2;
                _closePriorityContentButton.Top = _playerWindow.Top + _playerWindow.Height - _closePriorityContentButton.Height - 20;
            }
        }

        /// <summary>
        /// The title starts with the player name; Report, Stream and External add nothing, so their
        /// title ends in "PlayerName | ".
        /// </summary>
        private void PlayContent(ContentType contentType, Guid contentId, string contentParameter, ContentPlayType contentPlayType)
        {
            string title = Localization.PlayerName + " | ";
            switch (contentType)
            {
                case ContentType.Project:
                    title += Localization.TitleFWPlayerProject.FormatWith(contentId);
                    break;
                case ContentType.Discovery:
                    title += Localization.TitleFWPlayerPlayList;
                    break;
                case ContentType.Content:
                    title += Localization.TitleFWPlayerShowBoard;
                    break;
                case ContentType.Module:
                    title += Localization.TitleFWPlayerModule + " | ";
                    // The module title part is a resource looked up by "Module." plus the plugin
                    // name mapped from the content id.
                    title += Localization.ResourceManager.GetString("Module." + PluginNamesMapper.Map(contentId));
                    break;
                case ContentType.Report:
                case ContentType.Stream:
                case ContentType.External:
                    break;
            }
            WindowTitle = title;
            // The previous player is stopped and disposed and the virtual keyboard closed before
            // the new player is resolved for the content type.
            ContentPlayer?.Stop();
            ContentPlayer?.Dispose();
            _keyboardService.CloseByExternalEvent();
            ContentPlayer = _container.ResolvePlayer(contentType);
            // The shared main window is set before Init, then the history logger, Init with the id
            // and parameter, and finally Play run in that order on the new player.
            BasePlayer.MainPlayerWindow = _playerWindow;
            ContentPlayer.InitHistoryLogger(contentPlayType);
            ContentPlayer.Init(contentId, null, contentData: contentParameter, stretch: Stretch.None);
            ContentPlayer.Play();
        }

        public ICommand WindowClosingCommand { get; set; }

        // ReSharper disable once AsyncVoidMethod
        public async void StartScheduler()
        {
            await _scheduler.Start();
        }

        /// <summary>
        /// Must run before any path that uses _playerWindow; it also hands the window to the popup
        /// manager and keeps the task bar and close button aligned on move and resize.
        /// </summary>
        public void SetPlayerWindow(IWindow window)
        {
            _playerWindow = window;
            var windowManager = _container.Resolve<IPopupWindowManager>();
            windowManager.SetPlayerWindow(window);
            _playerWindow.LocationChanged += OnPlayerWindowLocationChanged;
            _playerWindow.SizeChanged += OnPlayerWindowOnSizeChanged;
        }

        [SupportedOSPlatform("windows7.0")]
        private void WindowClosedExecute()
        {
            var windowManager = _container.Resolve<IPopupWindowManager>();
            windowManager.SetPlayerWindow(null);
            // The scheduler is unhooked and stopped before the player, so no new item arrives
            // while the player is torn down.
            _scheduler.PlayItem -= OnPlayUrl;
            _scheduler.PropertyChanged -= OnSchedulerPropertyChanged;
            _scheduler.Stop();
            StopPlayer();
            _updateService.NewVersionAvailable -= UpdateService_OnNewVersionAvailable;
            _deviceInfoProvider.OnDeviceLicenseStatusChanged -= OnDeviceLicenseStatusChanged;
            _downloadService.ContentPreviewDownloaded -= OnContentPreviewDownloaded;
            _downloadService.ContentUpdated -= OnDownloadServiceContentUpdated;
            _deviceInfoManager.StopPreviewRequested -= OnStopPreviewRequested;
            _deviceInfoManager.DeviceVariablesUpdated -= OnDeviceVariablesUpdated;
            _externalApplicationsManager.ExternalApplications.CollectionChanged -= OnExternalApplicationsCollectionChanged;
            _externalApplicationsManager.FirstItemWillBeAdded -= OnExternalApplicationsManagerFirstItemWillBeAdded;

            _subscriber.Unsubscribe<PlayerTopMostRequest>(this);

            // The timer exists only when a CRON expression parsed in the constructor.
            if (_contentRestartTimer != null)
            {
                _contentRestartTimer.Stop();
                _contentRestartTimer.Tick -= OnContentRestartTimerTick;
            }

            CloseExternalTaskBar();
        }

        /// <summary>
        /// Creates the bar only once; positioning after Show uses the bar's own height to place it
        /// on the player's bottom edge.
        /// </summary>
        private void OpenExternalApplicationsTaskBar()
        {
            if (_externalApplicationsTaskBar == null)
            {
                _externalApplicationsTaskBar = _container.Resolve<ExternalApplicationsTaskBar.ExternalApplicationsTaskBar>();
                _externalApplicationsTaskBar.WindowOwner = _playerWindow;
                _externalApplicationsTaskBar.Show();
                AdjustTaskBarPosition();
            }
        }

        /// <summary>
        /// Closing hands focus back to the player window; the Windows taskbar and explorer are not
        /// restored here.
        /// </summary>
        private void CloseExternalTaskBar()
        {
            if (_externalApplicationsTaskBar != null)
            {
                _externalApplicationsTaskBar.Close();
                _externalApplicationsTaskBar = null;
                _playerWindow.Activate();
            }
        }

        /// <summary>
        /// Preview content is reset before the window closes, so a preview does not survive a
        /// restart of the window.
        /// </summary>
        private void WindowClosingExecute()
        {
            _deviceInfoProvider.ResetPreviewContent();
            StopPlayer();
        }

        /// <summary>
        /// The command parameter is ignored; each interaction is only forwarded to the scheduler.
        /// </summary>
        private void InteractionCommandExecute(object obj)
        {
            _scheduler.InteractionReceived();
        }

        /// <summary>
        /// Clears the preview block, replays the last scheduler item if one exists and starts the
        /// scheduler again.
        /// </summary>
        private void OnStopPreviewRequested(object sender, EventArgs e)
        {
            _isPreviewPlaying = false;
            StopPlayer();
            if (_lastPlayItem != null)
            {
                OnPlayUrl(this, _lastPlayItem);
            }
            StartScheduler();
        }

        private void OnDownloadServiceContentUpdated(object sender, ContentUpdatedEventArgs e)
        {
            var id = e.ContentId;
            var lastId = _lastPlayItem?.ContentId;
            // Replays when the updated content is the one now playing, or for any module update,
            // since the current item may depend on modules; with no stored item OnPlayUrl ignores
            // the null.
            if (id == lastId || e.ContentType == ContentType.Module)
            {
                _logger.Trace($"Restart play bacause content was changed: {e.ContentType}, id {e.ContentId}");
                OnPlayUrl(this, _lastPlayItem);
            }
        }

        private void OnDeviceVariablesUpdated(object sender, EventArgs e)
        {
            if (_lastPlayItem != null)
            {
                OnPlayUrl(this, _lastPlayItem);
            }
        }

        /// <summary>
        /// Runs synchronously on the dispatcher, so the old player is gone when this returns, and
        /// the title falls back to the bare player name.
        /// </summary>
        private void StopPlayer()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ContentPlayer?.Stop();
                ContentPlayer?.Dispose();
                ContentPlayer = null;
                WindowTitle = Localization.PlayerName;
            });
        }

        public void StartPlayCallBack()
        {
            _userInteractionService.StartWatch();
        }

        public void StopPlayerCallback()
        {
            _userInteractionService.StopWatch();
        }

        /// <summary>
        /// Both methods do nothing when GrabFocusInFullScreenMode is off; stopping also drops any
        /// focus loss the tracker is still holding.
        /// </summary>
        public void StartCheckForegroundApplicationTimer()
        {
            if (_grabFocusInFullScreenMode)
            {
                _checkForegroundApplicationTimer.Start();
            }
        }

        public void StopCheckForegroundApplicationTimer()
        {
            if (_grabFocusInFullScreenMode)
            {
                _checkForegroundApplicationTimer.Stop();
                _focusTracker.ClearPendingFocusLoss();
            }
        }

        /// <summary>
        /// Runs every five seconds on the UI thread. Before the window has a handle the focus check
        /// is skipped, but the minimise check below still runs.
        /// </summary>
        private void OnCheckForegroundWindows(object sender, EventArgs e)
        {
            var handle = new WindowInteropHelper((Window)_playerWindow).Handle;
            if (handle != IntPtr.Zero)
            {
                var hWnd = User32.GetForegroundWindow();
                // The foreground window is judged against the player handle and the processes of
                // the running external applications.
                if (!ForegroundRestrictions.IsAllow(hWnd, handle, _externalApplicationsManager.ExternalApplications.Select(x => x.Process).ToArray()))
                {
                    var caption = User32.GetWindowText(hWnd);
                    // A CefSharp subprocess error window is closed and not counted as a focus
                    // incident, but the player is still brought to the front.
                    var closedPopup = CloseIfCefSharpErrorWindow(hWnd, caption);

                    var message = $"'{caption}' window is foreground. Bring player window to foreground.";
                    if (!closedPopup)
                    {
                        // Each incident is reported; a second event follows when the tracker says
                        // enough incidents fell within its time window.
                        var incidentBurst = _focusTracker.RegisterFocusLost(DateTime.UtcNow);
                        _deviceEventReporter.ReportEvent(DeviceLogEventId.PlayerForeignWindowInForeground, message, GetType().FullName);

                        if (incidentBurst)
                        {
                            _deviceEventReporter.ReportEvent(DeviceLogEventId.PlayerRepeatedForeignWindows,
                                $"Play window keeps losing focus: at least {PlayWindowFocusTracker.DefaultIncidentsThreshold} foreign windows " +
                                $"were in the foreground during the last {PlayWindowFocusTracker.DefaultIncidentsWindow.TotalMinutes:0} minutes. " +
                                $"Last one: '{caption}'.",
                                GetType().FullName);
                        }
                    }

                    _logger.Trace(message);
                    User32.SetForegroundWindow(handle);
                }
                else if (_focusTracker.RegisterFocusRestored())
                {
                    _deviceEventReporter.ReportEvent(DeviceLogEventId.PlayerForgroundWindowRestored, "Play window is back in the foreground.", GetType().FullName);
                }
            }

            // While the main window is maximized it is asked to minimise during the first five
            // minutes of uptime or once the user is idle longer than the configured time.
            // Uptime is read from the 64-bit tick count, which does not wrap.
            if (((PlayerWindow)_playerWindow).PlayerWindowState == WindowState.Maximized)
            {
                var interaction = _userInteractionService.GetUserInteractionInfo();
                //Need to wait until device was awaked more than 5 minutes ago due to system initialization delay
                var deviceWorkingTime = TimeSpan.FromMilliseconds(Environment.TickCount64);
                if (deviceWorkingTime < TimeSpan.FromMinutes(5) || interaction.IdleTime > _minimizeMainWindowIdleTime)
                {
                    _publisher.Publish(new MinimizeMainWindow());
                }
            }
        }

        /// <summary>
        /// Matches the caption case-insensitively; SendMessage delivers the close message
        /// synchronously before true is returned.
        /// </summary>
        private bool CloseIfCefSharpErrorWindow(nint hWnd, string caption)
        {
            if (caption.Contains("CefSharp.BrowserSubprocess.exe", StringComparison.InvariantCultureIgnoreCase))
            {
                User32.SendMessage(hWnd, WindowMessages.Close, 0, 0);
                _logger.Error($"CefSharp application error. '{caption}' window was closed.");
                return true;
            }

            return false;
        }

        private void OnPlayerTopMostRequest(PlayerTopMostRequest message)
        {
            TopMost = message.TopMost;
        }

        private void OnSchedulerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of IsSleeping to false, meaning the device woke up, restarts the
            // countdown; Stop then Start resets a countdown already running.
            if (_switchWindowNormalMax != null && e.PropertyName == nameof(IDeviceStatusProvider.IsSleeping) &&
                !_scheduler.IsSleeping)
            {
                _switchWindowNormalMax.Stop();
                _switchWindowNormalMax.Start();
            }
        }

        private void OnSwitchNormalMax(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire once per wake-up.
            _switchWindowNormalMax.Stop();
            if (((Window)_playerWindow).WindowState == WindowState.Maximized)
            {
                _logger.Trace("Unlock screen");
                ScreenLock.Unlock();
                // The half-second pause runs on the UI thread and blocks the dispatcher between
                // unlock and relock.
                Thread.Sleep(500);
                _logger.Trace("Lock screen");
                ScreenLock.Lock((ILockableWindow)_playerWindow);
            }
        }

        private void OnContentRestartTimerTick(object sender, EventArgs e)
        {
            try
            {
                // With no stored item the timer is not rescheduled and fires again after the same
                // interval.
                if (_contentRestartCronExpression != null && _lastPlayItem != null)
                {
                    _logger.Info("Content restart triggered by CRON schedule. Restarting content...");
                    OnPlayUrl(this, _lastPlayItem);
                    ScheduleNextContentRestart();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error in content restart timer tick");
            }
        }

        /// <summary>
        /// Sets the timer to the next CRON time that lies more than the minimum interval ahead.
        /// Example: every 10 minutes at 12:03 gives 12:10, only 7 minutes away, so the run after
        /// 12:10:01 is taken, 12:20, and the timer waits 17 minutes.
        /// </summary>
        private void ScheduleNextContentRestart()
        {
            try
            {
                _contentRestartTimer.Stop();
                var now = DateTimeOffset.Now;
                var nextRun = _contentRestartCronExpression.GetNextValidTimeAfter(now);
                
                // If next run is too soon, get the run after that
                if (!nextRun.HasValue || nextRun.Value <= now.AddMinutes(ContentRestartMinIntervalMinutes))
                {
                    // When there is no next run at all, the search starts one second after now.
                    nextRun = _contentRestartCronExpression.GetNextValidTimeAfter(nextRun.GetValueOrDefault(now).AddSeconds(1));
                }
                
                if (nextRun.HasValue)
                {
                    var timeToNextRun = nextRun.Value - now;
                    
                    // If time to next run is less than the threshold, ignore restarts
                    if (timeToNextRun.TotalMinutes < ContentRestartMinIntervalMinutes)
                    {
                        _logger.Trace("Next content restart scheduled too early (less than 9 minutes). Ignore restarts.");
                        return;
                    }

                    _contentRestartTimer.Interval = timeToNextRun;
                    _contentRestartTimer.Start();
                    _logger.Trace($"Next content restart scheduled for {nextRun.Value.ToLocalTime():yyyy-MM-dd HH:mm:ss}");
                }
                else
                {
                    _logger.Trace("Unable to schedule next content restart");
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error scheduling next content restart");
            }
        }
    }
}
