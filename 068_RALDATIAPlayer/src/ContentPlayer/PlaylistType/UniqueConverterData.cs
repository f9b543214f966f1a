/*
 * Init-only pair of an integer key and a ScreenShotInfo.
 */
namespace RALDATIA.Player.ContentPlayer.PlaylistType
{
    public class UniqueConverterData
    {
        public int Key { get; init; }

        public ScreenShotInfo Info { get; init; } = default!;
    }
}
