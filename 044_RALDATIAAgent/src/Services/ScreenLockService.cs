/*
 * Locks a window and unlocks it after a PIN dialog that a click gesture opens. Locking subscribes
 * to mouse clicks from the lazily resolved interaction service. Three clicks within 2.5 seconds in
 * the window's top-right corner open a PIN window resolved from the Unity container. A successful
 * dialog unlocks, while a failed one resumes listening for clicks. Unlocking removes the click
 * handler.
 */
using System.Windows;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.UI.Common;
using NLog;
using Unity;
using Point = System.Windows.Point;
using RALDATIA.Agent;

namespace RALDATIA.Agent.Services;

public class ScreenLockService : ScreenLockServiceBase
{
    #region Fields and Props
    private readonly IUnityContainer _container;

    private const int UnlockClickCount = 3;
    private readonly TimeSpan _unlockTimeout = TimeSpan.FromSeconds(2.5);
    /// <summary>
    /// Holds the times of recent clicks inside the unlock corner; entries older than the timeout
    /// are dropped on each accepted click.
    /// </summary>
    private readonly List<DateTime> _mouseInteractions = new List<DateTime>();
    private IWindow _pinCodeWindow;
    private readonly Lazy<IUserInteractionService> _userInteraction;
    #endregion

    public ScreenLockService(IAppSettingsProvider appSettings, IUnityContainer container, Lazy<IUserInteractionService> userInteraction) : base(appSettings)
    {
        _container = container;
        _userInteraction = userInteraction;
    }

    protected override void LockImplementation()
    {
        _userInteraction.Value.MouseClick += UserInteraction_MouseClick;
        _lockableWindow.LockWindow();
    }

    /// <summary>
    /// Clicks outside the corner are ignored and leave the list as it is. For example, clicks at 0,
    /// 1 and 2 s leave three entries spanning 2 s, which clears the list and opens the PIN prompt.
    /// Clicks at 0, 3 and 4 s leave only two entries, because the first has expired.
    /// </summary>
    private void UserInteraction_MouseClick(object sender, MouseInteractionArgs e)
    {
        if (IsRightPlaceForUnlock(e.X, e.Y))
        {
            _mouseInteractions.Add(DateTime.Now);
        }
        else
        {
            return;
        }

        _mouseInteractions.RemoveAll(i => DateTime.Now - i > _unlockTimeout);

        if (_mouseInteractions.Count >= UnlockClickCount)
        {
            if (_mouseInteractions.Last() - _mouseInteractions.First() <= _unlockTimeout)
            {
                _mouseInteractions.Clear();
                RaiseUnlockInteraction();
            }
            else
            {
                _mouseInteractions.Clear();
            }
        }
    }

    /// <summary>
    /// Returns early while a PIN window is already open or when ExitContentPinEnabled is false. The
    /// click handler is removed while the modal dialog is shown. The locked window is captured
    /// first, so the result is ignored if another window was locked during the dialog.
    /// </summary>
    protected  void RaiseUnlockInteraction()
    {
        if (_pinCodeWindow != null || !AppSettings.GetValueOrDefault("Player.ExitContentPinEnabled", true))
        {
            return;
        }

        var window = _lockableWindow;
        _pinCodeWindow = _container.Resolve<IWindow>("PinCodeWindow");
        _pinCodeWindow.WindowOwner = window;
        _userInteraction.Value.MouseClick -= UserInteraction_MouseClick;
        // A null dialog result counts as failure and restores the click handler.
        var success = _pinCodeWindow.ShowDialog().GetValueOrDefault();
        _pinCodeWindow = null;
        if (_lockableWindow != window)
        {
            return;
        }

        if (success)
        {
            Unlock();
        }
        else
        {
            _userInteraction.Value.MouseClick += UserInteraction_MouseClick;
        }
    }

    protected override void UnlockImplementation()
    {
        _userInteraction.Value.MouseClick -= UserInteraction_MouseClick;
        _lockableWindow?.UnlockWindow();
    }

    /// <summary>
    /// The hot zone is a square whose side is 20% of the window width, anchored at the window's
    /// top-right corner in screen coordinates. For a 1000-wide window at (0,0) it accepts x from
    /// 800 to 1000 and y from 0 to 200. Errors from the conversion are logged and treated as
    /// outside.
    /// </summary>
    protected bool IsRightPlaceForUnlock(double x, double y)
    {
        if (_lockableWindow == null)
        {
            return false;
        }

        try
        {
            var wndTopLeft = _lockableWindow.PointToScreen(default);
            var right = wndTopLeft.X + _lockableWindow.Width;
            var left = wndTopLeft.X + _lockableWindow.Width - (_lockableWindow.Width * 0.2);

            var top = wndTopLeft.Y;
            var bottom = wndTopLeft.Y + (_lockableWindow.Width * 0.2);

            return x >= left && x <= right && y >= top && y <= bottom;
        }
        catch (Exception e)
        {
            LogManager.GetCurrentClassLogger().Error(e);
        }
        return false;
    }
}
