using System.Formats.Tar;
using System.IO.Compression;

namespace RALDATIA.Common;

/// <summary>
/// Packages (renderer, plug-ins) arrive as .tar.gz archives.
/// </summary>
public static class Tar
{
	/// <summary>
	/// Unpacks the archive into the folder, creating it and overwriting files already there.
	/// </summary>
	public static void ExtractTarGz(string archivePath, string destinationFolder)
	{
		Directory.CreateDirectory(destinationFolder);
		using var file = File.OpenRead(archivePath);
		using var gzip = new GZipStream(file, CompressionMode.Decompress);
		TarFile.ExtractToDirectory(gzip, destinationFolder, overwriteFiles: true);
	}
}
