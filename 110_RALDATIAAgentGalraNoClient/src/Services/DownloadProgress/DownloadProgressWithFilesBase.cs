/*
 * Adds per-file progress, keyed by file id, to a progress node. The constructor seeds five
 * placeholder files under fresh random ids, so a node reports a non-zero maximum (5 × 3 = 15 file
 * steps) before its real file list is known. SetFiles discards those placeholders.
 */
namespace RALDATIA.Agent.GalraNoClient.Services.DownloadProgress

{
	public abstract class DownloadProgressWithFilesBase : DownloadProgressBase

	{
		private const int DefaultFilesCount = 5;
		protected Dictionary<Guid, DownloadFileProgress> FilesToDownload { get; } = new();

		protected DownloadProgressWithFilesBase()

		{
			for (int i = 0; i < DefaultFilesCount; i++)

			{
				SetFilePartsCount(Guid.NewGuid(), DownloadFileProgress.DefaultFilePartsCount);
			}
		}

		/// <summary>
		/// Returns null for an unknown id, unlike the dictionary lookups in the derived classes,
		/// which throw.
		/// </summary>
		public DownloadFileProgress? GetFileProgress(Guid fileId)

		{
			if (FilesToDownload.ContainsKey(fileId))

			{
				return FilesToDownload[fileId];
			}

			return null;
		}

		public void SetFilePartsCount(Guid fileId, int count)

		{
			// An id already present keeps its existing progress, and the new count is ignored.
			if (FilesToDownload.ContainsKey(fileId))

			{
				return;
			}

			DownloadFileProgress progress = new DownloadFileProgress();
			progress.Changed += OnProgressChanged;
			FilesToDownload.Add(fileId, progress);
			// The part count is applied after subscribing, so the reset raises Changed through
			// this node.
			FilesToDownload[fileId].SetFilePartsCount(count);
		}

		public void SetFiles(Guid[] filesIds)

		{
			// An empty array leaves no files, so file steps contribute 0 to both totals.
			FilesToDownload.Clear();

			foreach (Guid fileId in filesIds)

			{
				SetFilePartsCount(fileId, DownloadFileProgress.DefaultFilePartsCount);
			}
		}
	}
}
