/*
 * Has the same fields as PlaylistItemProperties, without the content type and id that
 * CreatePlaylistItemDto adds.
 */
namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class UpdatePlaylistItemDto : PlaylistItemProperties
    {
    }
}
