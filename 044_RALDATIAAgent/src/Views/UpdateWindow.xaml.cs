using System.Windows;
using Unity;
using RALDATIA.Agent.ViewModels;
using RALDATIA.UI.Common;

namespace RALDATIA.Agent.Views;

/// <summary>
/// Looks for a newer player version and installs it.
/// </summary>
public partial class UpdateWindow : Window, IWindow
{
    public UpdateWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Unity sets this after construction; the view model becomes the data context for bindings.
    /// </summary>
    [Dependency]
    public UpdateWindowViewModel ViewModel
    {
        get => (UpdateWindowViewModel)DataContext;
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
