/*
 * Code-behind of a small window whose close command ends priority content. Its native window gets
 * WS_EX_NOACTIVATE so clicking it leaves focus with the foreground window, and Unity injects its
 * view model.
 */
using System.Windows;
using System.Windows.Interop;
using RALDATIA.UI.Common;
using RALDATIA.WINAPI;

namespace RALDATIA.Player.ClosePriorityContentButton
{
	public partial class ClosePriorityContentButton : IWindow
	{
		private ClosePriorityContentButtonViewModel _viewModel;

		public ClosePriorityContentButton()
		{
			InitializeComponent();
			SourceInitialized += OnSourceInitialized;
		}

		// Fix focusing Close button
		// https://stackoverflow.com/a/14708899
		private void OnSourceInitialized(object sender, System.EventArgs e)
		{
			// The handle exists only once SourceInitialized fires, so the style is changed here,
			// OR-ed into the existing extended styles to keep them.
			var windowHandle = new WindowInteropHelper(this).Handle;
			// WS_EX_NOACTIVATE: 0x08000000L | Windows NOT activated, the window that currently has focus remains the foreground window
			unchecked
			{
				User32.SetWindowLong(windowHandle, WindowLong.GWL_EXSTYLE, User32.GetWindowLong(windowHandle, WindowLong.GWL_EXSTYLE) | 0x08000000);
			}
		}

		[Unity.Dependency]
		public ClosePriorityContentButtonViewModel ViewModel
		{
			get { return _viewModel; }
			set
			{
				DataContext = value;
				_viewModel = value;
			}
		}

		public IWindow WindowOwner
		{
			get { return (IWindow)Owner; }
			set { Owner = (Window)value; }
		}
	}
}
