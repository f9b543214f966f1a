namespace RALDATIA.UI.Common
{
    /// <summary>
    /// A window the screen lock can lock and unlock.
    /// </summary>
    public interface ILockableWindow : IWindow
    {
        void LockWindow();
        void UnlockWindow();
    }
}
