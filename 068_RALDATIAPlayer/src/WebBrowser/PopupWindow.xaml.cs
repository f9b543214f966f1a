/*
 * Code-behind for the popup window: it strips the static-edge border style from its native window,
 * links itself to its PopupViewModel and reports its closing. Assigning ViewModel sets the
 * DataContext and gives the view model this window, which starts loading the page. When the window
 * closes, the inner ChromiumViewModel is told through PopupClosed.
 */
using System;
using System.Windows.Interop;
using RALDATIA.UI.Common;
using RALDATIA.WINAPI;

namespace RALDATIA.Player.WebBrowser
{
    public partial class PopupWindow : IWindow
    {
        public PopupWindow()
        {
            InitializeComponent();
            // The native handle exists only from SourceInitialized on, so the extended style is
            // changed there; it clears WS_EX_STATICEDGE and keeps the other bits.
            SourceInitialized += (s, e) =>
            {
                var helper = new WindowInteropHelper(this);
                const int GWL_EXSTYLE = -0x10;
                const int WS_EX_STATICEDGE = 0x00020000;
                int tempValue = User32.GetWindowLong(helper.Handle, (WindowLong)GWL_EXSTYLE);
                User32.SetWindowLong(helper.Handle, (WindowLong)GWL_EXSTYLE, tempValue & ~WS_EX_STATICEDGE);
            };
        }

        public PopupViewModel ViewModel
        {
            get => (PopupViewModel)DataContext;
            set
            {
                DataContext = value;
                // This back-link triggers PopupViewModel to load its URL, so DataContext is set
                // first.
                value.PopupWindow = this;
            }
        }

        public IWindow WindowOwner
        {
            get { return (IWindow)Owner; }
            set
            {
                if (Owner != value)
                {
                    // The cast requires the owner to be a WPF Window; any other IWindow fails the
                    // cast.
                    Owner = (System.Windows.Window)value;
                }
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // ViewModel must be set before the window closes, since it is dereferenced here.
            ViewModel.ChromiumViewModel.PopupClosed(ViewModel);
        }
    }
}
