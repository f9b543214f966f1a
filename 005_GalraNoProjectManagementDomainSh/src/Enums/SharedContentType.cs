/*
 * Kinds of content that can be shared, stored as fixed values 0 to 3.
 */
namespace GalraNo.ProjectManagement.Domain.Shared.Enums
{
    public enum SharedContentType
    {
        ContentFolder = 0,

        Playlist = 1,

        Project = 2,

        Showboard = 3
    }
}
