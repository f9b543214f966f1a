/*
 * Background audio settings for a playlist: volume, source type, item ids, a URL and a fade flag.
 */
using System;
using GalraNo.ProjectManagement.Domain.Shared.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class PlaylistBackgroundAudio
    {
        public byte Volume { get; set; }
        public BackgroundAudioSourceType Type { get; set; }
        public Guid[] Items { get; set; }
        public string Url { get; set; }
        public bool FadeEffect { get; set; }

        /// <summary>
        /// Starts at volume 100 with a Media source; Items and Url stay null, and FadeEffect stays
        /// false.
        /// </summary>
        public static PlaylistBackgroundAudio CreateDefault() =>
            new PlaylistBackgroundAudio
            {
                Volume = 100,
                Type = BackgroundAudioSourceType.Media
            };
    }
}
