/*
 * Result of a download to a local path: the file path and whether content was downloaded.
 */
namespace GalraNo.FileStorage.Abstractions.Models
{
    public class DownloadFileResult
    {
        public string FilePath { get; set; }
        public bool FileWasDownloaded { get; set; }
    }
}
