using System.IO;

namespace RALDATIA.Common.Extensions;

public static class PathExtensions
{
	/// <summary>
	/// Makes sure the folder exists and gives its path back, e.g. as a working directory.
	/// </summary>
	public static string CreateDir(this string path)
	{
		Directory.CreateDirectory(path);
		return path;
	}
}
