/*
 * Settings a single playlist item can carry: a repeat count, nullable transition and display
 * values, an order id string, nullable time-of-day and date bounds, volume, and an audio fade
 * flag. CreatePlaylistItemDto and UpdatePlaylistItemDto inherit from it.
 */
using System;
using GalraNo.ProjectManagement.Domain.Shared;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class PlaylistItemProperties
    {
        public int RepeatCount { get; set; }

        public TransitionEffect? TransitionEffect { get; set; }

        public int? TransitionEffectDuration { get; set; }

        public DisplayType? DisplayType { get; set; }

        public int? DisplayTime { get; set; }

        public string OrderId { get; set; }

        public TimeSpan? ValidFromTime { get; set; }

        public TimeSpan? ValidToTime { get; set; }

        public DateTime? ValidFromDate { get; set; }

        public DateTime? ValidToDate { get; set; }

        public byte Volume { get; set; }

        public bool AudioFadeEffect { get; set; }
    }
}
