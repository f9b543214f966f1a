using System.IO.Compression;

namespace RALDATIA.Common;

public static class ZipHelper
{
	/// <summary>
	/// Zips the files side by side under their own names. Files are read with shared access, so log
	/// files still being written can be packed.
	/// </summary>
	public static void CreateZipArchiveFromFiles(string zipPath, IEnumerable<string> filePaths)
	{
		using var archive = ZipFile.Open(zipPath, ZipArchiveMode.Create);
		foreach (var filePath in filePaths)
		{
			var entry = archive.CreateEntry(Path.GetFileName(filePath), CompressionLevel.Optimal);
			using var source = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
			using var target = entry.Open();
			source.CopyTo(target);
		}
	}
}
