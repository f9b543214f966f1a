using System.Windows;
using RALDATIA.Agent.ViewModels;

namespace RALDATIA.Agent.Views;

/// <summary>
/// Shown while the agent starts.
/// </summary>
public partial class SplashScreenWindow : Window
{
    public SplashScreenWindow()
    {
        InitializeComponent();
    }

    public SplashScreenViewModel ViewModel
    {
        get => (SplashScreenViewModel)DataContext;
        set => DataContext = value;
    }
}
