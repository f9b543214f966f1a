/*
 * Drives the update dialog. On construction it starts a background check for the latest version of
 * one package type and, if that finds none, of the other. A found version stores its file id,
 * which makes UpdateIsAvailable true and, for an admin user, enables the update command. Updating
 * checks free disk space, then downloads and installs through the update service while reporting
 * progress. Once the installer has run, closing and further updates are blocked. Closing the
 * dialog cancels any download in progress.
 */
using System;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common.Resources;
using Localization = RALDATIA.Common.Resources.Localization;
using RALDATIA.UI.Common;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using NLog;
using RALDATIA.Common.Extensions;

namespace RALDATIA.Agent.ViewModels
{
    public class UpdateWindowViewModel : ViewModelBase
    {
        private readonly IUpdateService _updateService;
        private readonly IUsageService _usageService;
        private string _newVersion;
        private Guid _newVersionFileId;
        private bool _canClose = true;
        private string _infoText;
        private bool _canStartUpdate = true;
        private int _updateProgressMaxValue;
        private int _updateProgressValue;
        /// <summary>
        /// Replaced on each update run; OnClose cancels it so a running download stops.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public UpdateWindowViewModel(IUpdateService updateService, IUsageService usageService)
        {
            _updateService = updateService;
            _usageService = usageService;
            UpdateCommand = new DelegateCommandAsync(OnUpdate, CanUpdate);
            CloseCommand = new DelegateCommand<IWindow>(OnClose, CanClose);
            Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            IsAdmin = IdentityHelper.IsCurrentUserAdmin();

            CheckForUpdates();
        }

        public string InfoText
        {
            get => _infoText;
            private set => SetProperty(ref _infoText, value);
        }

        public int UpdateProgressMaxValue
        {
            get => _updateProgressMaxValue;
            private set => SetProperty(ref _updateProgressMaxValue, value);
        }

        public int UpdateProgressValue
        {
            get => _updateProgressValue;
            set => SetProperty(ref _updateProgressValue, value);
        }

        public string Version { get; }
        public string NewVersionDescription { get; set; }
        public PackageType PackageType { get; set; }
        public bool IsAdmin { get; set; }

        /// <summary>
        /// Guid.Empty means no newer version was found; each successful check either sets a real id
        /// or resets it to Guid.Empty.
        /// </summary>
        public bool UpdateIsAvailable => _newVersionFileId != Guid.Empty;

        public ICommand UpdateCommand { get; }
        public ICommand CloseCommand { get; }

        private bool CanUpdate()
        {
            // Updating is allowed only when no installer has run yet, the view model is not busy,
            // the user is an admin and a version was found.
            return _canStartUpdate && !IsBusy && IsAdmin && UpdateIsAvailable;
        }

        private async Task OnUpdate()
        {
            var diskSize = _usageService.GetDisksSize();
            var diskOccupied = _usageService.GetDisksSpaceOccupied();
            var freeSpace = diskSize - diskOccupied;
            // Free space below this threshold stops the update with an error before anything is
            // downloaded.
            if (freeSpace < 614400000)
            {
                MessageBox.Show(Localization.NoSpaceForUpdate, Localization.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            InfoText = Localization.Downloading;

            using (BeginBusyScope())
            {
                ((DelegateCommandAsync)UpdateCommand).RaiseCanExecuteChanged();

                // A source left over from an earlier run is cancelled and disposed before a new
                // one is created.
                if (_cancellationTokenSource != null)
                {
                    await _cancellationTokenSource.CancelAsync();
                    _cancellationTokenSource?.Dispose();
                }
                _cancellationTokenSource = new CancellationTokenSource();

                var progress = _updateService.CreateDownloadProgress();
                // Each progress change updates the bound value and maximum through
                // OnUpdateProgressChanged.
                progress.Changed += OnUpdateProgressChanged;
                var res = await _updateService.Update(PackageType, _newVersionFileId, _newVersion, progress, _cancellationTokenSource.Token);
                if (!res.IsSuccess)
                {
                    MessageBox.Show(res.Message, Localization.DownloadFailed, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    // If the installer was executed, closing and starting another update are both
                    // disabled; otherwise both stay available.
                    _canClose = !res.Data.InstallerWasExecuted;
                    ((DelegateCommand<IWindow>)CloseCommand).RaiseCanExecuteChanged();
                    _canStartUpdate = !res.Data.InstallerWasExecuted;
                    ((DelegateCommandAsync)UpdateCommand).RaiseCanExecuteChanged();
                }
            }
            // Runs a fresh check after the attempt completes, so the shown version state is
            // refreshed.
            CheckForUpdates();
        }

        private void OnUpdateProgressChanged(object sender, EventArgs e)
        {
            // The sender is cast to IDownloadProgress, and both value and maximum are read again
            // on every change.
            var progress = (IDownloadProgress)sender;
            UpdateProgressValue = progress.GetValue();
            UpdateProgressMaxValue = progress.GetMaximum();
        }

        private void CheckForUpdates()
        {
            InfoText = Localization.CheckingForUpd;
            // Holding the D key when a check starts swaps the order, so Renderer is checked first
            // and Player second.
            var debug = Keyboard.IsKeyDown(Key.D);
            // The check runs off the UI thread and is not awaited; the continuation checks the
            // second package type only when the first found nothing.
            _ = Task.Run(() => CheckForUpdates(debug ? PackageType.Renderer : PackageType.Player))
                .ContinueWith(_ =>
                {
                    if (!UpdateIsAvailable)
                    {
                        return CheckForUpdates(debug ? PackageType.Player : PackageType.Renderer);
                    }
                    
                    return Task.CompletedTask;
                });
        }

        /// <summary>
        /// Null data or an empty NewVersion clears the file id and version, which makes
        /// UpdateIsAvailable false, and shows the service message as the description. Otherwise it
        /// stores the id, the version and the package type that the service reports.
        /// </summary>
        private async Task CheckForUpdates(PackageType packageType)
        {
            using (BeginBusyScope())
            {
                try
                {
                    var res = await _updateService.GetLatestVersionInfo(packageType);
                    if (string.IsNullOrEmpty(res.Data?.NewVersion))
                    {
                        NewVersionDescription = res.Message;
                        _newVersionFileId = Guid.Empty;
                        _newVersion = null;
                        InfoText = Localization.NoUpdatesAv;
                    }
                    else
                    {
                        NewVersionDescription = res.Data.Description;
                        _newVersionFileId = res.Data.FileId;
                        _newVersion = res.Data.NewVersion;
                        InfoText = Localization.NewVerAvF.FormatWith(Map(packageType), res.Data.NewVersion);
                        PackageType = res.Data.PackageType;
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged and shown, and the previous version state is left
                    // unchanged.
                    var message = Localization.ErrorCheckingUpdF.FormatWith(e.Message);
                    _logger.Error(e, message);
                    MessageBox.Show(message, Localization.CheckingUpdFailed, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            // Raised by hand because NewVersionDescription and UpdateIsAvailable have no setters
            // that notify on change.
            OnPropertyChanged(nameof(NewVersionDescription));
            OnPropertyChanged(nameof(UpdateIsAvailable));
            ((DelegateCommandAsync)UpdateCommand).RaiseCanExecuteChanged();
        }

        private bool CanClose(IWindow window)
        {
            return _canClose;
        }

        private void OnClose(IWindow window)
        {
            // Cancels a running download and clears the source, so the next update starts with a
            // new one.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = null;
            window.DialogResult = false;
            window.Close();
        }

        /// <summary>
        /// Display name for the info text: Player uses the localized name, Renderer a fixed string,
        /// and any other value the literal "PackageType".
        /// </summary>
        private string Map(PackageType packageType)
        {
            return packageType switch
            {
                PackageType.Player => Localization.PlayerName,
                // ReSharper disable once StringLiteralTypo
                PackageType.Renderer => "Renderer",
                _ => "PackageType"
            };
        }
    }
}
