using System.Windows;
using Unity;
using RALDATIA.Agent.ViewModels;
using RALDATIA.UI.Common;

namespace RALDATIA.Agent.Views;

/// <summary>
/// The player's local settings: start-up, auto log-on, kiosk mode, language and platform connection.
/// </summary>
public partial class SettingsWindow : Window, IWindow
{
    public SettingsWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Unity sets this after construction; the view model becomes the data context for bindings.
    /// </summary>
    [Dependency]
    public SettingsWindowViewModel ViewModel
    {
        get => (SettingsWindowViewModel)DataContext;
        set
        {
            DataContext = value;
        }
    }

    public IWindow WindowOwner
    {
        get => (IWindow)Owner;
        set => Owner = (Window)value;
    }
}
