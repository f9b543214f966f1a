/*
 * One playlist entry: its position, the content it shows with a title and thumbnail, a repeat
 * count, optional transition and display values, an order id, time and date bounds, and audio
 * settings.
 */
using System;
using GalraNo.Common.Domain.Enums;
using GalraNo.ProjectManagement.Domain.Shared;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    /// <summary>
    /// Repeats every PlaylistItemProperties field without inheriting from it, so a field added
    /// there does not appear here automatically.
    /// </summary>
    public class PlaylistItemDto
    {
        public Guid Id { get; set; }

        public int Order { get; set; }

        public ContentType ContentType { get; set; }

        public Guid ContentId { get; set; }

        public string ContentTitle { get; set; }

        public string ThumbnailUrl { get; set; }

        public int RepeatCount { get; set; }

        public TransitionEffect? TransitionEffect { get; set; }

        public int? TransitionEffectDuration { get; set; }

        public DisplayType? DisplayType { get; set; }

        public int? DisplayTime { get; set; }

        /// <summary>
        /// OriginalDisplayTime sits beside DisplayTime, and nothing in this type relates the two.
        /// </summary>
        public int? OriginalDisplayTime { get; set; }

        public string OrderId { get; set; }

        public TimeSpan? ValidFromTime { get; set; }

        public TimeSpan? ValidToTime { get; set; }

        public DateTime? ValidFromDate { get; set; }

        public DateTime? ValidToDate { get; set; }

        public byte Volume { get; set; }
        public bool AudioFadeEffect { get; set; }
    }
}
