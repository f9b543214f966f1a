/*
 * Tracks one file as a count of finished steps against a maximum of the part count plus one.
 */
namespace RALDATIA.Agent.GalraNoClient.Services.DownloadProgress

{
    public class DownloadFileProgress : DownloadProgressBase

    {
        /// <summary>
        /// This public static value is read by every new instance and by the placeholder files in
        /// DownloadProgressWithFilesBase, so changing it affects all of them.
        /// </summary>
        public static int DefaultFilePartsCount = 2;
        private int _filesPartsToDownload;
        private int _filesPartsDownloaded;

        public DownloadFileProgress()

        {
            SetFilePartsCount(DefaultFilePartsCount);
        }

        public void FilePartsOrMetadataDownloadedInc()

        {
            _filesPartsDownloaded++;
            FireChanged();
        }

        public void SetFilePartsCount(int count)

        {
            // One step is reserved beyond the part count, so the default of 2 parts gives a
            // maximum of 3. Setting a count also restarts progress at 0.
            _filesPartsToDownload = count + 1;
            _filesPartsDownloaded = 0;

            FireChanged();
        }

        public override int GetMaximum()
            => _filesPartsToDownload;

        public override int GetValue()
            => _filesPartsDownloaded;
    }
}
