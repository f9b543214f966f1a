/*
 * Counts open popups: PopupOpened adds one and PopupClosed subtracts one, so the count stays
 * correct only if every open is paired with exactly one close.
 */
namespace RALDATIA.Player.WebBrowser
{
    public class PopupsCounter
    {
        public int PopupsCount { get; private set; }

        public void PopupOpened()
        {
            PopupsCount++;
        }

        public void PopupClosed()
        {
            PopupsCount--;
        }
    }
}
