/*
 * Hosts an on-screen keyboard in a topmost window that does not take focus, and switches it
 * between two layout controls and between an expanded and a collapsed height. Callers configure it
 * through the Set methods (colors, docking, bottom placement, scale, language) and place it
 * against a parent rectangle with AdjustPosition. Position is written to Top and Left on the
 * window's view model, not on the window itself. The _isCollapsed flag is the shared state: ShowKb
 * and HideKb check it, resize the window, swap the canvas and collapsed strip, and shift Top.
 * _viewModel tracks the layout model chosen last.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using RALDATIA.Common.Extensions;
using RALDATIA.UI.Common;
using RALDATIA.WINAPI;
using Sellaza.BaseLibWpf;
using Sellaza.VirtualKeyboard.ViewModels;
using NLog;
using VirtualKeyboardLibrary.ViewModels;

namespace VirtualKeyboardLibrary;

public partial class VirtualKeyboard : Window
{
    /// <summary>
    /// Base sizes at scale 1; every height and the width are multiplied by ViewModel.ScaleValue
    /// before use.
    /// </summary>
    private const int CollapsedHeight = 46;
    private const int ExpandedHeight = 264;
    private const int KeyboardWidth = 965;
    /// <summary>
    /// Only stored by SetPosition; it takes effect on the next AdjustPosition or SetTop.
    /// </summary>
    private bool _isBottom;
    /// <summary>
    /// Starts false, so the window counts as expanded until something hides it.
    /// SetVisibilityCollapsed is the only place that changes it.
    /// </summary>
    private bool _isCollapsed;

    private VirtualKeyboardViewModel _virtualKeyboardViewModel;
    private RelayCommand? _hideCommand;
    /// <summary>
    /// Model of the active layout control. It starts as the one behind kbCommon and is replaced by
    /// SetLanguage.
    /// </summary>
    private KeyboardViewModel _viewModel;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public VirtualKeyboard()
    {
        InitializeComponent();
        ViewModel = new VirtualKeyboardViewModel { ShowCommand = new RelayCommand(_ => ExecuteShowCommand()) };
        Topmost = true;

        // Both layouts get the same lazily created command, so the hide key works in either one.
        kbUnusualEnterFr.HideCommand = HideCommand;
        kbCommon.HideCommand = HideCommand;
        _viewModel = (KeyboardViewModel)((ObjectDataProvider)kbCommon.DataContext).Data;

        // Prevent activation of the window so that it doesn't steal focus from the active application
        SourceInitialized += OnSourceInitialized;
    }

    private void OnSourceInitialized(object? sender, EventArgs e)
    {
        var interopHelper = new WindowInteropHelper(this);
        var hWnd = interopHelper.Handle;

        // Adds WS_EX_NOACTIVATE to the existing extended style bits rather than replacing them.
        User32.SetWindowLong(hWnd, WindowLong.EXSTYLE, User32.GetWindowLong(hWnd, WindowLong.EXSTYLE) | (int)WindowStylesEx.WS_EX_NOACTIVATE);

        // SWP_NOSIZE and SWP_NOMOVE make the call change only the z-order, keeping the current
        // size and position.
        User32.SetWindowPos(hWnd, new IntPtr(-1), 0, 0, 0, 0, SetWindowPosFlags.SWP_NOSIZE | SetWindowPosFlags.SWP_NOMOVE);
    }

    public VirtualKeyboardViewModel ViewModel
    {
        get => _virtualKeyboardViewModel;
        set
        {
            // Setting DataContext here means window bindings follow whichever view model is
            // assigned.
            DataContext = value;
            _virtualKeyboardViewModel = value;
        }
    }

    public RelayCommand HideCommand => _hideCommand ??= new RelayCommand(_ => ExecuteHideCommand());

    public void SetBackgroundLayoutColor(string color)
    {
        // The layout background is copied to the window view model as well, so both share one
        // brush.
        _viewModel.Background = new SolidColorBrush(color.ToColor());
        ViewModel.Background = _viewModel.Background;
    }

    public void SetBackgroundKeyColor(string color)
    {
        _viewModel.KeyBackground = new SolidColorBrush(color.ToColor());
    }

    public void SetPressedBackgroundKeyColor(string color)
    {
        _viewModel.KeyPressedBackground = new SolidColorBrush(color.ToColor());
    }

    public void SetPressedForegroundKeyColor(string color)
    {
        _viewModel.KeyPressedForeground = new SolidColorBrush(color.ToColor());
    }

    public void SetForegroundKeyColor(string color)
    {
        _viewModel.KeyForeground = new SolidColorBrush(color.ToColor());
        ViewModel.Foreground = _viewModel.KeyForeground;
    }

    public void SetDocked(bool isDocked)
    {
        // Docked means not movable: dragging is ignored, and SetTop pins a docked top keyboard to
        // 0.
        ViewModel.IsMovable = !isDocked;
    }

    public void SetPosition(bool isBottom)
    {
        _isBottom = isBottom;
    }

    public void SetScaleValue(double value)
    {
        ViewModel.ScaleValue = value;
        // Example: at scale 1.5 the width is 965 × 1.5 = 1447.5, and the height becomes 69 when
        // collapsed or 396 when expanded.
        Width = KeyboardWidth * ViewModel.ScaleValue;
        SetHeight(_isCollapsed ? GetCollapsedHeight() : GetExpandedHeight());
    }

    public void SetIsCollapsed(bool isCollapsed)
    {
        // AutoExpand follows the collapsed flag.
        ViewModel.AutoExpand = isCollapsed;
        if (isCollapsed)
            HideKb();
        else
            ShowKb();
    }

    public void SetLanguage(string language)
    {
        kbUnusualEnterFr.Visibility = Visibility.Collapsed;
        kbCommon.Visibility = Visibility.Collapsed;

        // The old model is kept so its brushes can be copied onto the new one. Without that,
        // switching language would lose the custom colors.
        var prevkbCommonVM = _viewModel;

        switch (language)
        {
            // These three languages use the kbUnusualEnterFr layout; any other value, including an
            // unknown one, falls back to kbCommon.
            case "de":
            case "fr":
            case "it":
                kbUnusualEnterFr.Visibility = Visibility.Visible;
                _viewModel = (KeyboardViewModel)((ObjectDataProvider)kbUnusualEnterFr.DataContext).Data;
                break;
            default:
                kbCommon.Visibility = Visibility.Visible;
                _viewModel = (KeyboardViewModel)((ObjectDataProvider)kbCommon.DataContext).Data;
                break;
        }

        // The static field on KeyModel is repointed at the newly active model.
        KeyModel.theKeyboardViewModel = _viewModel;

        _viewModel.KeyForeground = prevkbCommonVM?.KeyForeground;
        _viewModel.KeyPressedForeground = prevkbCommonVM?.KeyPressedForeground;
        _viewModel.KeyPressedBackground = prevkbCommonVM?.KeyPressedBackground;
        _viewModel.KeyBackground = prevkbCommonVM?.KeyBackground;
        _viewModel.Background = prevkbCommonVM?.Background;
        ViewModel.Background = prevkbCommonVM?.Background;
        ViewModel.Foreground = prevkbCommonVM?.KeyForeground;

        _viewModel.SetLanguage(language);
    }

    private double GetCollapsedHeight()
    {
        return CollapsedHeight * ViewModel.ScaleValue;
    }

    private double GetExpandedHeight()
    {
        return ExpandedHeight * ViewModel.ScaleValue;
    }

    public void AdjustPosition(int parentLeft, int parentTop, int parentWidth, int parentHeight)
    {
        // Example: with the parent at top 100 and height 800, and an expanded keyboard at scale 1,
        // a bottom keyboard gets Top = 100 + 800 − 264 = 636. A parent 1920 wide at left 0 gives
        // Left = (1920 − 965) / 2 = 477.5.
        var height = _isCollapsed ? GetCollapsedHeight() : GetExpandedHeight();

        MinHeight = height;
        MaxHeight = height;

        _virtualKeyboardViewModel.Top = _isBottom ? parentTop + parentHeight - height : parentTop;
        _virtualKeyboardViewModel.Left = parentLeft + (parentWidth - Width) / 2.0;

        // Re-applies the current state so the canvas and the strip match _isCollapsed.
        SetVisibilityCollapsed(_isCollapsed);
    }

    protected override void OnClosed(EventArgs e)
    {
        base.OnClosed(e);

        _viewModel?.Dispose();
    }

    private void kbCommon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (!ViewModel.IsMovable) return;

        // The window that holds the clicked element is what gets dragged.
        var window = TreeHelper.FindAncestor<Window>((DependencyObject)sender);
        window.DragMove();
    }

    public void ExecuteShowCommand()
    {
        ShowKb();
    }

    protected void ShowKb()
    {
        _logger.Trace("ShowKb");
        // Because _isCollapsed starts false, a show request before any hide does nothing.
        if (!_isCollapsed)
        {
            _logger.Trace("Already shown");
            return;
        }

        SetVisibilityCollapsed(false);
        SetHeight(GetExpandedHeight());
        SetTop(true);
    }

    public void ExecuteHideCommand()
    {
        HideKb();
    }

    protected void HideKb()
    {
        _logger.Trace("HideKb");
        if (_isCollapsed)
        {
            _logger.Trace("Already hidden");
            return;
        }

        SetVisibilityCollapsed(true);
        SetHeight(GetCollapsedHeight());
        SetTop(false);
    }

    /// <summary>
    /// Setting MinHeight and MaxHeight to the same value locks the height.
    /// </summary>
    private void SetHeight(double height)
    {
        MaxHeight = height;
        MinHeight = height;
        _logger.Trace("Set height to " + MaxHeight);
    }

    private void SetTop(bool show)
    {
        // A docked keyboard at the top stays at 0. Otherwise Top moves by the gap between the two
        // heights, so the bottom edge stays put.
        if (!ViewModel.IsMovable && !_isBottom)
            _virtualKeyboardViewModel.Top = 0d;
        else
        {
            // Example: at scale 1 the gap is 264 − 46 = 218. Showing from Top 500 gives 282, and
            // hiding gives 718. A result below 0 is clamped to 0.
            var height = GetExpandedHeight() - GetCollapsedHeight();
            _virtualKeyboardViewModel.Top = show ? _virtualKeyboardViewModel.Top - height : _virtualKeyboardViewModel.Top + height;
            if (_virtualKeyboardViewModel.Top < 0)
                _virtualKeyboardViewModel.Top = 0d;
        }

        _logger.Trace("Set top to " + _virtualKeyboardViewModel.Top);
    }

    private void SetVisibilityCollapsed(bool collapsed)
    {
        // When collapsed, the strip is visible and the keyboard canvas is not; otherwise the
        // reverse.
        _isCollapsed = collapsed;
        KbCanvas.Visibility = _isCollapsed ? Visibility.Collapsed : Visibility.Visible;
        KbContract.Visibility = _isCollapsed ? Visibility.Visible : Visibility.Collapsed;
    }
}
