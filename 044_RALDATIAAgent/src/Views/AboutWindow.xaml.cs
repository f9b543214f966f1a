using System.Windows;
using Unity;
using RALDATIA.Agent.ViewModels;
using RALDATIA.UI.Common;

namespace RALDATIA.Agent.Views;

/// <summary>
/// Version, licence state and links to the web site, platform and support.
/// </summary>
public partial class AboutWindow : Window, IWindow
{
    public AboutWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Unity sets this after construction; the view model becomes the data context for bindings.
    /// </summary>
    [Dependency]
    public AboutWindowViewModel ViewModel
    {
        get => (AboutWindowViewModel)DataContext;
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
