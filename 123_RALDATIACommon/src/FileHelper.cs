namespace RALDATIA.Common;

public static class FileHelper
{
	/// <summary>
	/// A path relative to the program's folder; an absolute path is returned as it is.
	/// </summary>
	public static string BuildFullPath(string path)
	{
		return Path.Combine(AppContext.BaseDirectory, path ?? string.Empty);
	}
}
