/*
 * Backs a popup window that shows its own ChromiumViewModel and exposes title, position and size
 * as change-notifying properties. The page title reported by the inner browser is copied into
 * Title through the constructor callback. Loading is deferred: the URL is only loaded once
 * PopupWindow is assigned, which PopupWindow's ViewModel setter does, so the page never loads
 * before a window exists. Close marshals to the WPF dispatcher and requires PopupWindow to have
 * been set.
 */
using System;
using System.Windows;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.UI.Common;

namespace RALDATIA.Player.WebBrowser
{
    public class PopupViewModel : ObservableObject
    {
        private IWindow _popupWindow;
        private double _height;
        private double _width;
        private double _top;
        private double _left;
        private string _title;

        public PopupViewModel(ChromiumViewModelOptions options, string url, PopupsCounter popupsCounter, IVirtualKeyboardService virtualKeyboardService)
        {
            Url = url;
            // The lambda keeps Title in step with the page title reported by the inner browser.
            ChromiumViewModel = new ChromiumViewModel(options, url, title => Title = title, popupsCounter, virtualKeyboardService);
        }

        public ChromiumViewModel ChromiumViewModel { get; set; }

        public IWindow PopupWindow
        {
            get => _popupWindow;
            // Assigning the window starts the load, so each assignment loads Url again.
            set
            {
                _popupWindow = value;
                LoadUrl();
            }
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public double Top
        {
            get => _top;
            set => SetProperty(ref _top, value);
        }

        public double Left
        {
            get => _left;
            set => SetProperty(ref _left, value);
        }

        public double Width
        {
            get => _width;
            set => SetProperty(ref _width, value);
        }

        public double Height
        {
            get => _height;
            set => SetProperty(ref _height, value);
        }

        public string Url { get; set; }

        private void LoadUrl()
        {
            ChromiumViewModel.LoadUrl(Url, false);
        }

        public void Close()
        {
            // Invoke is synchronous, so Close returns only after the window's Close call has run
            // on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _popupWindow.Close();
            }));
        }
    }
}
