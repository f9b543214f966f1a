/*
 * Playlist-wide settings inherited by CreatePlaylistDto, UpdatePlaylistDto and PlaylistDto:
 * folder, name, description, playlist-level transition and display values, background colour,
 * shuffle mode and background audio.
 */
using System;
using GalraNo.ProjectManagement.Domain.Shared;
using GalraNo.ProjectManagement.Domain.Shared.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class PlaylistProperties
    {
        /// <summary>
        /// Null means no folder id was given.
        /// </summary>
        public Guid? ContentFolderId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public TransitionEffect TransitionEffect { get; set; }

        public int TransitionEffectDuration { get; set; }

        public DisplayType DisplayType { get; set; }

        public int DisplayTime { get; set; }

        public string BackgroundColor { get; set; }

        public ShuffleType Shuffle { get; set; }
        
        public PlaylistBackgroundAudio BackgroundAudio { get; set; }
    }
}
