/*
 * A published playlist snapshot. It holds the playlist-level transition, display, colour, shuffle
 * and background audio settings, without folder, name or description, plus items of type
 * PublishedPlaylistItemDto, which adds a parent item id.
 */
using System;
using GalraNo.ProjectManagement.Domain.Shared;
using GalraNo.ProjectManagement.Domain.Shared.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class PublishedPlaylistDto
    {
        public Guid Id { get; set; }
        public TransitionEffect TransitionEffect { get; set; }

        public int TransitionEffectDuration { get; set; }

        public DisplayType DisplayType { get; set; }

        public int DisplayTime { get; set; }

        public string BackgroundColor { get; set; }

        public ShuffleType Shuffle { get; set; }

        public PlaylistBackgroundAudio BackgroundAudio { get; set; }

        public PublishedPlaylistItemDto[] Items { get; set; }
    }
}
