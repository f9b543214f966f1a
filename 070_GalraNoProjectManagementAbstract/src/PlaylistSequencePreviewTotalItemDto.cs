/*
 * Summarises one content item across a sequence preview: how many times it repeats, its total play
 * time, and its summed transition time in milliseconds, plus its title and thumbnail.
 */
using System;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class PlaylistSequencePreviewTotalItemDto
    {
        public Guid Id { get; set; }

        public Guid ContentId { get; set; }

        public string ContentTitle { get; set; }

        public ContentType ContentType { get; set; }

        public string ThumbnailUrl { get; set; }

        public int Repeats { get; set; }

        /// <summary>
        /// Длительность проигрывания в миллисекундах
        /// </summary>
        public long TotalDurationMs { get; set; }

        public long TotalTransitionEffectDurationMs { get; set; }
    }
}
