/*
 * One playlist entry: its order, repeat setting, optional timing overrides, and optional
 * time-of-day and date windows.
 */
using GalraNo.Common.Domain.Enums;
using System;

namespace GalraNo.ProjectManagement.Domain.Shared.Interfaces
{
    public interface IPlaylistItem
    {
        Guid Id { get; }

        Guid ContentId { get; }

        ContentType ContentType { get; }

        int Order { get; }

        /// <summary>
        /// Zero means the item plays in sequence; any other value is the number of minutes that
        /// must pass between plays.
        /// </summary>
        int RepeatCount { get; }

        int? DisplayTime { get; }

        int? TransitionEffectDuration { get; }

        TimeSpan? ValidFromTime { get; }

        TimeSpan? ValidToTime { get; }

        DateTime? ValidFromDate { get; }

        DateTime? ValidToDate { get; }

    }
}
