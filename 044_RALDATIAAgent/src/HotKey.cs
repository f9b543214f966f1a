using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Interop;

namespace RALDATIA.Agent;

/// <summary>
/// A system-wide hot key (RegisterHotKey) whose WM_HOTKEY messages reach the action on the thread
/// that registered it. Dispose unregisters it.
/// </summary>
public sealed class HotKey : IDisposable
{
    private const int WmHotKey = 0x0312;
    private static int _nextId;

    [DllImport("user32.dll")]
    private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

    [DllImport("user32.dll")]
    private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

    private readonly int _id = Interlocked.Increment(ref _nextId);
    private bool _registered;

    public HotKey(Key key, ModifierKeys keyModifiers, Action<HotKey> action, bool register = false)
    {
        Key = key;
        KeyModifiers = keyModifiers;
        Action = action;
        if (register)
        {
            Register();
        }
    }

    public Key Key { get; }

    public ModifierKeys KeyModifiers { get; }

    public Action<HotKey> Action { get; }

    public bool Register()
    {
        var virtualKeyCode = KeyInterop.VirtualKeyFromKey(Key);
        _registered = RegisterHotKey(IntPtr.Zero, _id, (uint)KeyModifiers, (uint)virtualKeyCode);
        if (_registered)
        {
            ComponentDispatcher.ThreadFilterMessage += OnThreadFilterMessage;
        }

        return _registered;
    }

    public void Unregister()
    {
        if (_registered)
        {
            ComponentDispatcher.ThreadFilterMessage -= OnThreadFilterMessage;
            UnregisterHotKey(IntPtr.Zero, _id);
            _registered = false;
        }
    }

    private void OnThreadFilterMessage(ref MSG msg, ref bool handled)
    {
        if (!handled && msg.message == WmHotKey && (int)msg.wParam == _id)
        {
            Action?.Invoke(this);
            handled = true;
        }
    }

    public void Dispose()
    {
        Unregister();
    }
}
