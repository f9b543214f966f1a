/*
 * Hosts a native window inside a WPF element by creating a child "static" window under the
 * element's HwndSource and re-parenting the window supplied by the view model into it. The view
 * model arrives through DataContext and has to be set before Loaded, which asks it for the handle
 * to attach and passes it the host window. Size and visibility events keep both native windows
 * placed, sized and shown in step with the WPF element. Unloaded returns the attached window to
 * its former parent and then destroys the host.
 */
namespace RALDATIA.Player.ContentPlayer.HwndControl
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using RALDATIA.WINAPI;

    /// <summary>
    /// The WPF host for a native window.
    /// </summary>
    public class WpfHwndSource : ContentControl
    {
        /// <summary>
        /// Supplies the window to attach; taken from DataContext and used in Loaded.
        /// </summary>
        private IHwndSourceViewModel _hwndSrcVm;
        /// <summary>
        /// Window re-parented into the host; zero until Loaded gets a non-zero handle from the view
        /// model.
        /// </summary>
        private IntPtr _handleToAttach;
        /// <summary>
        /// Parent returned by SetParent, restored in Unloaded.
        /// </summary>
        private IntPtr _oldParent;
        /// <summary>
        /// Child "static" window created in Loaded; the attached window lives inside it, so moving
        /// the host moves the attached window with it.
        /// </summary>
        private IntPtr _hostWnd;

        /// <summary>
        /// Initializes a new instance of the <see cref="WpfHwndSource"/> class.
        /// </summary>
        public WpfHwndSource()
        {
            this.DataContextChanged += this.SpecWinHostControl_DataContextChanged;

            this.SizeChanged += this.WPFHwndSource_SizeChanged;
            this.Loaded += this.WPFHwndSource_Loaded;
            this.Unloaded += this.WPFHwndSource_Unloaded;
            this.IsVisibleChanged += this.WPFHwndSource_IsVisibleChanged;
        }

        private void WPFHwndSource_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // On show, the attached window is also resized to Width and Height, which are the
            // explicitly set values rather than the actual size.
            if ((bool)e.NewValue)
            {
                if (this._hostWnd != IntPtr.Zero)
                {
                    User32.ShowWindow(this._hostWnd, ShowWindowFlags.SW_SHOW);
                }

                if (this._handleToAttach != IntPtr.Zero)
                {
                    User32.ShowWindow(this._handleToAttach, ShowWindowFlags.SW_SHOW);
                    User32.MoveWindow(this._handleToAttach, 0, 0, (int)this.Width, (int)this.Height, true);
                }
            }
            else
            {
                if (this._hostWnd != IntPtr.Zero)
                {
                    User32.ShowWindow(this._hostWnd, ShowWindowFlags.SW_HIDE);
                }

                if (this._handleToAttach != IntPtr.Zero)
                {
                    User32.ShowWindow(this._handleToAttach, ShowWindowFlags.SW_HIDE);
                }
            }
        }

        /// <summary>
        /// The host window is repositioned to the element, while the attached window only needs
        /// resizing, since its (0,0) is the host's top-left corner.
        /// </summary>
        private void WPFHwndSource_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.ProcSizeChanged((int)e.NewSize.Width, (int)e.NewSize.Height);
            if (this._handleToAttach != IntPtr.Zero)
            {
                User32.MoveWindow(this._handleToAttach, 0, 0, (int)e.NewSize.Width, (int)e.NewSize.Height, true);
            }
        }

        /// <summary>
        /// The proc size changed.
        /// </summary>
        /// <param name="width">
        /// The width.
        /// </param>
        /// <param name="height">
        /// The height.
        /// </param>
        public void ProcSizeChanged(int width, int height)
        {
            // Does nothing before Loaded has created the host; the position is the element's
            // origin translated toward the root visual, which matches the client coordinates of
            // the parent HwndSource window.
            if (this._hostWnd != IntPtr.Zero)
            {
                var pointOnsScreen = this.TranslatePoint(new Point(0, 0), null);
                User32.MoveWindow(this._hostWnd, (int)pointOnsScreen.X, (int)pointOnsScreen.Y, width, height, true);
            }
        }

        private void WPFHwndSource_Loaded(object sender, RoutedEventArgs e)
        {
            var hwndSrc = (System.Windows.Interop.HwndSource)PresentationSource.FromVisual(this);
            // The hash code of this control is passed as the child window identifier.
            this._hostWnd = User32.CreateWindowEx(
                32,
                "static",
                string.Empty,
                0x50000000, // WS_CHILD | WS_VISIBLE
                0, 0, 0, 0,
                hwndSrc.Handle,
                (IntPtr)this.GetHashCode(),
                IntPtr.Zero,
                IntPtr.Zero);

            User32.ShowWindow(this._hostWnd, ShowWindowFlags.SW_HIDE);
            User32.ShowWindow(this._handleToAttach, ShowWindowFlags.SW_HIDE);
            // The host is sized here from Width and Height and again below from the actual size
            // when the element is visible.
            this.ProcSizeChanged((int)this.Width, (int)this.Height);
            this._handleToAttach = this._hwndSrcVm.GetHandleForAttach(this._hostWnd);

            // With no handle to attach, the host window stays created but hidden.
            if (this._handleToAttach == IntPtr.Zero)
            {
                return;
            }

            // Making attached window child
            this._oldParent = User32.SetParent(this._handleToAttach, this._hostWnd);

            // Toggle the layered extended style (WS_EX_LAYERED) of the attached window
            User32.SetWindowLong(this._handleToAttach, (WindowLong)GetWindowLongPtrOffsets.GWL_EXSTYLE, User32.GetWindowLong(this._handleToAttach, (WindowLong)GetWindowLongPtrOffsets.GWL_EXSTYLE) ^ 0x80000);

            // Constant alpha 254 of 255 leaves the attached window just short of fully opaque.
            User32.SetLayeredWindowAttributes(this._handleToAttach, 0, 254, LayeredWindowAttribute.LWA_ALPHA);

            // If the element is hidden at this point, showing is left to IsVisibleChanged.
            if (this.IsVisible)
            {
                User32.ShowWindow(this._hostWnd, ShowWindowFlags.SW_SHOW);
                User32.ShowWindow(this._handleToAttach, ShowWindowFlags.SW_SHOW);
                this.ProcSizeChanged((int)this.ActualWidth, (int)this.ActualHeight);
                User32.MoveWindow(this._handleToAttach, 0, 0, (int)this.ActualWidth, (int)this.ActualHeight, true);
            }
        }

        private void WPFHwndSource_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this._handleToAttach != IntPtr.Zero)
            {
                // Reparenting back before DestroyWindow keeps the attached window from being
                // destroyed with the host, since Win32 destroys child windows together with their
                // parent.
                User32.SetParent(this._handleToAttach, this._oldParent);
            }

            User32.DestroyWindow(this._hostWnd);
        }

        private void SpecWinHostControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext that is not an IHwndSourceViewModel is ignored, so the previous view
            // model stays in use.
            if (e.NewValue is IHwndSourceViewModel winHost && this._hwndSrcVm != winHost)
            {
                this._hwndSrcVm = winHost;
            }
        }
    }
}
