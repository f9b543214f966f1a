/*
 * Result of a file update that reports whether the file is used in playlists.
 */
namespace GalraNo.FileStorage.Abstractions.Models;

public class UpdateFileResult
{
    public bool UsedInPlaylists { get; set; }
}
