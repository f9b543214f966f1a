using System;
using System.Windows;

namespace RALDATIA.UI.Common
{
    /// <summary>
    /// The parts of a WPF window that services use, so they work with windows of any assembly.
    /// A class deriving from Window implements it with Window's own members.
    /// </summary>
    public interface IWindow
    {
        IWindow WindowOwner { get; set; }
        string Title { get; set; }
        bool? DialogResult { get; set; }
        double ActualHeight { get; }
        double ActualWidth { get; }
        double Width { get; }
        double Height { get; }
        double Top { get; }
        double Left { get; }

        void Close();
        bool? ShowDialog();
        void Show();
        bool Activate();
        Point PointToScreen(Point point);

        event EventHandler LocationChanged;
        event EventHandler StateChanged;
        event SizeChangedEventHandler SizeChanged;
        event EventHandler Closed;
        event RoutedEventHandler Loaded;
    }
}
