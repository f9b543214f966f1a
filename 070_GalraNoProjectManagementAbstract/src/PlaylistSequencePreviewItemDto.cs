/*
 * One played entry in a sequence preview: which content it shows, with its title and thumbnail,
 * its order, its start and finish times, and its duration and transition duration. Implementing
 * IPlaylistItemPlayed ties some of these members to that interface.
 */
using System;
using GalraNo.Common.Domain.Enums;
using GalraNo.ProjectManagement.Domain.Shared.Interfaces;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class PlaylistSequencePreviewItemDto : IPlaylistItemPlayed
    {
        public Guid Id { get; set; }

        public int Order { get; set; }

        public Guid ContentId { get; set; }

        public string ContentTitle { get; set; }

        public ContentType ContentType { get; set; }

        public string ThumbnailUrl { get; set; }

        public DateTime Start { get; set; }

        public DateTime Finish { get; set; }

        public int Duration { get; set; }
        public int TransitionEffectDuration { get; set; }
    }
}
