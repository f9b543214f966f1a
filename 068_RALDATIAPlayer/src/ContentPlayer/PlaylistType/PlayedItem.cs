/*
 * Mutable record of one playback of a playlist item, implementing IPlaylistItemPlayed so the
 * calculator can create and fill it through the factory DynamicPlayService supplies.
 */
using System;
using GalraNo.Common.Domain.Enums;
using GalraNo.ProjectManagement.Domain.Shared.Interfaces;

namespace RALDATIA.Player.ContentPlayer.PlaylistType
{
    public class PlayedItem : IPlaylistItemPlayed
    {
        public Guid Id { get; set; }
        public int Order { get; set; }
        public Guid ContentId { get; set; }
        public ContentType ContentType { get; set; }
        public DateTime Start { get; set; }
        /// <summary>
        /// DynamicPlayService.Cleanup compares this value against a 100-minute cutoff to drop old
        /// history.
        /// </summary>
        public DateTime Finish { get; set; }
        public int Duration { get; set; }
        public int TransitionEffectDuration { get; set; }
    }
}
