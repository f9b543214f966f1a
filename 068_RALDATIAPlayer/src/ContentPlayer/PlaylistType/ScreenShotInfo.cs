/*
 * Init-only pair of a bitmap and an integer trigger value.
 */
using System.Windows.Media.Imaging;

namespace RALDATIA.Player.ContentPlayer.PlaylistType
{
    public class ScreenShotInfo
    {
        public int TriggerValue { get; init; }

        public BitmapSource Value { get; init; } = default!;
    }
}
