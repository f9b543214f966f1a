/*
 * Adds nothing to PlaylistProperties; it gives create requests their own type.
 */
namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class CreatePlaylistDto : PlaylistProperties
    {

    }
}
