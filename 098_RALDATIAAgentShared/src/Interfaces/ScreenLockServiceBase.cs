/*
 * Locks a window through a subclass hook and keeps the unlock PIN in app settings under one fixed
 * key.
 */
using RALDATIA.Common;
using RALDATIA.UI.Common;

namespace RALDATIA.Agent.Shared.Interfaces;

public abstract class ScreenLockServiceBase : IScreenLockService
{
    private const string ScreenLockPinKey = "Player.ScreenLockPincode";

    protected IAppSettingsProvider AppSettings { get; set; }

    protected ILockableWindow? _lockableWindow { get; set; }

    public ScreenLockServiceBase(IAppSettingsProvider appSettings)
    {
        AppSettings = appSettings;
    }

    public void Lock(ILockableWindow window)
    {
        // A second Lock while a window is held is ignored, so LockImplementation runs only once
        // until Unlock clears the field.
        if (_lockableWindow != null) return;
        _lockableWindow = window;
        LockImplementation();
    }

    protected abstract void LockImplementation();

    public void Unlock()
    {
        UnlockImplementation();
        _lockableWindow = null;
    }
    
    protected abstract void UnlockImplementation();

    public void SetPincode(string pincode)
    {
        AppSettings.SetValue(ScreenLockPinKey, pincode);
    }

    public string GetPincode()
    {
        return AppSettings.GetValue<string>(ScreenLockPinKey);
    }
    
    public bool IsValidPincode(string pincode)
    {
        // string.Compare here is culture- and case-sensitive, and a null stored PIN matches only a
        // null input.
        return string.Compare(GetPincode(), pincode) == 0;
    }
}
