using System.Windows;
using Unity;
using RALDATIA.Agent.ViewModels;
using RALDATIA.UI.Common;

namespace RALDATIA.Agent.Views;

/// <summary>
/// PIN pad that unlocks the player's content.
/// </summary>
public partial class PinCodeWindow : Window, IWindow
{
    public PinCodeWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Unity sets this after construction; the view model becomes the data context for bindings.
    /// </summary>
    [Dependency]
    public PinCodeWindowViewModel ViewModel
    {
        get => (PinCodeWindowViewModel)DataContext;
        set
        {
            DataContext = value;
            // The view model cancels through this window when its inactivity timer runs out.
            value.Window = this;
        }
    }

    public IWindow WindowOwner
    {
        get => (IWindow)Owner;
        set => Owner = (Window)value;
    }
}
