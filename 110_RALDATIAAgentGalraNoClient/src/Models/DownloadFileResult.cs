/*
 * Pairs an optional local file path with a flag saying whether a download took place.
 */
namespace RALDATIA.Agent.GalraNoClient.Models

{
    public class DownloadFileResult
    {
        public string? FilePath { get; set; }
        public bool FileWasDownloaded { get; set; }
    }
}
