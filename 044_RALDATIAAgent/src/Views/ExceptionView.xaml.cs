using System.Windows;

namespace RALDATIA.Agent.Views;

/// <summary>
/// Crash dialog; ExceptionViewModel creates it and sets itself as the data context.
/// </summary>
public partial class ExceptionView : Window
{
    public ExceptionView()
    {
        InitializeComponent();
    }
}
