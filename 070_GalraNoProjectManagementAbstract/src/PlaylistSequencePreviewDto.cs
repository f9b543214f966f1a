/*
 * Preview of a playlist sequence: per-play items, summed totals, omitted files, a message, and two
 * total durations in milliseconds, one of which counts transition effects.
 */
namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class PlaylistSequencePreviewDto
    {
        public string[] OmittedFiles { get; set; }

        public PlaylistSequencePreviewItemDto[] Items { get; set; }

        public PlaylistSequencePreviewTotalItemDto[] TotalItems { get; set; }

        public string Message { get; set; }

        public long TotalDurationMs { get; set; }

        public long TotalDurationWithTransitionEffectsMs { get; set; }
    }
}
