/*
 * Adds nothing to PlaylistProperties; it gives update requests a distinct type.
 */
namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class UpdatePlaylistDto : PlaylistProperties
    {
        
    }
}
