/*
 * A playlist's item array together with a total duration figure.
 */
namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class PlaylistItemsDto
    {
        public long TotalDuration { get; set; }
        public PlaylistItemDto[] Items { get; set; }
    }
}
