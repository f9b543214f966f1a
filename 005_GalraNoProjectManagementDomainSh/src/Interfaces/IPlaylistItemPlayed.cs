/*
 * Mutable record of one scheduled play, filled by DynamicPlayCalculator from a playlist item;
 * Finish is Start plus display and transition time, both in milliseconds.
 */
using System;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.ProjectManagement.Domain.Shared.Interfaces
{
    public interface IPlaylistItemPlayed
    {
        Guid Id { get; set; }

        int Order { get; set; }

        Guid ContentId { get; set; }

        ContentType ContentType { get; set; }

        DateTime Start { get; set; }

        DateTime Finish { get; set; }

        int Duration { get; set; }

        int TransitionEffectDuration { get; set; }

    }
}
