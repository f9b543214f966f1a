namespace RALDATIA.Player.ContentPlayer.HwndControl
{
    /// <summary>
    /// View model of a WpfHwndSource: gives the native window to attach into the host window.
    /// </summary>
    public interface IHwndSourceViewModel
    {
        nint GetHandleForAttach(nint host);
    }
}
