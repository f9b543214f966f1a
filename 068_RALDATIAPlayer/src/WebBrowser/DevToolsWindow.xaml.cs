using System.Windows;
using CefSharp;
using IBrowserHost = CefSharp.IBrowserHost;

namespace RALDATIA.Player.WebBrowser
{
    /// <summary>
    /// Interaction logic for DevToolsWindow.xaml.
    /// </summary>
    public partial class DevToolsWindow
    {
        /// <summary>Browser host.</summary>
        private readonly IBrowserHost _host;

        /// <summary>Constructor.</summary>
        /// <param name="host">Browser host.</param>
        public DevToolsWindow(IBrowserHost host)
        {
            _host = host;
            InitializeComponent();
            Loaded += OnLoaded;
        }

        /// <summary>Browser loaded.</summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Current event args.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself so that dev tools are shown into this window only once.
            Loaded -= OnLoaded;
            var handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            var windowInfo = new WindowInfo();
            // Dev tools render as a child of this window's native handle, which exists only once
            // the window is loaded.
            windowInfo.SetAsChild(handle);
            _host.ShowDevTools(windowInfo);
        }
    }
}
