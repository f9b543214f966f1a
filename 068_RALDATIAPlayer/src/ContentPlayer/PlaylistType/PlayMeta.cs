/*
 * Small holders that pair a PlaylistItem with playback state: PlayItem adds a settable played flag
 * to a fixed item, and PlayItemWithPlayer binds an item to the BasePlayer that shows it.
 */
using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Player.ContentPlayer.PlaylistType
{
    public class PlayItem
    {
        public bool Played { get; set; }
        public PlaylistItem Item { get; }

        public PlayItem(PlaylistItem i)
        {
            Item = i;
        }
    }

    public class PlayItemWithPlayer
    {
        public BasePlayer Player { get; set; }

        public PlaylistItem Item { get; set; }

        public PlayItemWithPlayer(BasePlayer p, PlaylistItem i)
        {
            Player = p;
            Item = i;
        }
    }
}
