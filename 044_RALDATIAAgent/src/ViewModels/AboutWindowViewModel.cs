using System;
using System.Diagnostics;
using System.Windows.Input;
using RALDATIA.Agent.Helpers;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Common.Resources;
using RALDATIA.UI.Common;

namespace RALDATIA.Agent.ViewModels
{
    public class AboutWindowViewModel : ViewModelBase
    {
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        private string _licenseDescription;
        private string _licenseWarning;

        public AboutWindowViewModel(IAppSettingsProvider appSettingsProvider, IDeviceInfoProvider deviceInfoProvider)
        {
            _appSettingsProvider = appSettingsProvider;
            _deviceInfoProvider = deviceInfoProvider;
            // The kiosk check is the CanExecute predicate, so the link buttons are disabled rather
            // than the action being refused when clicked.
            WebsiteCommand = new DelegateCommand(OnWebsite, VerifyKioskMode);
            WebPlatformCommand = new DelegateCommand(OnWebPlatform, VerifyKioskMode);
            SupportCommand = new DelegateCommand(OnSupport, VerifyKioskMode);
            CloseCommand = new DelegateCommand<IWindow>(OnClose);
            Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            CopyRight = Localization.CopyRight.FormatWith(DateTime.Now.Year);
            // This handler stays attached until OnClose removes it.
            _deviceInfoProvider.OnDeviceLicenseStatusChanged += OnDeviceLicenseStatusChanged;
            UpdateLicenseLabels(_deviceInfoProvider.DeviceLicenseExpiration, _deviceInfoProvider.DeviceLicenseStatus, _deviceInfoProvider.DeviceLicenseName);
        }

        public string Version { get; set; }

        public string CopyRight { get; set; }

        public ICommand WebsiteCommand { get; }

        public ICommand WebPlatformCommand { get; }

        public ICommand SupportCommand { get; }

        public ICommand CloseCommand { get; }

        public string LicenseDescription
        {
            get => _licenseDescription;
            set => SetProperty(ref _licenseDescription, value);
        }

        public string LicenseWarning
        {
            get => _licenseWarning;
            set => SetProperty(ref _licenseWarning, value);
        }

        private void OnDeviceLicenseStatusChanged(object sender, DeviceLicenseStatusChangedArgs e)
        {
            UpdateLicenseLabels(e.DeviceLicenseExpiration, e.DeviceLicenseStatus, e.LicenseName);
        }

        /// <summary>
        /// Maps the license status to the description text. A status that matches none of the cases
        /// leaves LicenseDescription at its previous value. AlreadyExpired and ExpiresSoon need a
        /// date: the asserts only run in debug builds, and in any build .Value throws on a null
        /// date.
        /// </summary>
        protected void UpdateLicenseLabels(DateTime? expiredDate, DeviceLicenseStatus deviceLicenseStatus, string licenseName)
        {
            switch (deviceLicenseStatus)
            {
                case DeviceLicenseStatus.NotFound:
                    LicenseDescription = Localization.LicNotFound;
                    break;
                case DeviceLicenseStatus.AlreadyExpired:
                {
                    Debug.Assert(expiredDate != null, nameof(expiredDate) + " != null");
                    LicenseDescription = Localization.LicInfo.FormatWith(licenseName, expiredDate.Value.ToDateString());
                    break;
                }
                // MustUpdate shows the LicAlreadyExpr text with no name or date. Its extra warning
                // is set below.
                case DeviceLicenseStatus.MustUpdate:
                    LicenseDescription = Localization.LicAlreadyExpr;
                    break;
                case DeviceLicenseStatus.ExpiresSoon:
                {
                    Debug.Assert(expiredDate != null, nameof(expiredDate) + " != null");
                    LicenseDescription = Localization.LicExpiredInSoonF.FormatWith(licenseName, expiredDate.Value.ToDateString());
                    break;
                }
            }

            // The warning is cleared first so that moving away from MustUpdate removes a warning
            // left from an earlier event.
            LicenseWarning = string.Empty;
            if (deviceLicenseStatus == DeviceLicenseStatus.MustUpdate)
            {
                LicenseWarning = Localization.LicMustUpdate;
            }
        }


        private void OnWebsite()
        {
            OpenUrl("Application.WebSiteUrl");
        }

        private void OnWebPlatform()
        {
            OpenUrl("Application.WebPlatformUrl");
        }

        private void OnSupport()
        {
            OpenUrl("Application.SupportUrl");
        }

        private bool VerifyKioskMode()
        {
            return KioskModeHelper.CanExecuteCommandIfKioskMode(_appSettingsProvider);
        }

        private void OpenUrl(string key)
        {
            // A missing or empty setting opens nothing.
            var url = _appSettingsProvider.GetValueOrDefault(key, string.Empty);
            if (!string.IsNullOrEmpty(url))
            {
                // UseShellExecute lets the system's default handler open the URL. The working
                // directory comes from the temp path passed through CreateDir.
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true, WorkingDirectory = System.IO.Path.GetTempPath().CreateDir() });
            }
        }

        private void OnClose(IWindow window)
        {
            // DialogResult is set to false before the window closes.
            window.DialogResult = false;
            window.Close();
            _deviceInfoProvider.OnDeviceLicenseStatusChanged -= OnDeviceLicenseStatusChanged;
        }
    }
}
