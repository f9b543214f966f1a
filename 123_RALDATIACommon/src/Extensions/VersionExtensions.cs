namespace RALDATIA.Common.Extensions;

/// <summary>
/// Versions written as "major.minor.build.revision".
/// </summary>
public static class VersionExtensions
{
	/// <summary>
	/// The four numbers packed 16 bits each, so versions compare as numbers; missing or unreadable
	/// parts count as 0.
	/// </summary>
	public static long VersionToInt64(this string version)
	{
		var parts = GetParts(version, 4);
		return ((parts[0] * 0x10000L + parts[1]) * 0x10000L + parts[2]) * 0x10000L + parts[3];
	}

	/// <summary>
	/// True when major, minor or build differ; the revision is not compared.
	/// </summary>
	public static bool ThreeFirstNumberDiffer(this string version, string otherVersion)
	{
		return !GetParts(version, 3).SequenceEqual(GetParts(otherVersion, 3));
	}

	private static long[] GetParts(string version, int count)
	{
		var parts = (version ?? string.Empty).Split('.');
		return Enumerable.Range(0, count)
			.Select(i => i < parts.Length && long.TryParse(parts[i], out var n) ? n & 0xFFFF : 0)
			.ToArray();
	}
}
