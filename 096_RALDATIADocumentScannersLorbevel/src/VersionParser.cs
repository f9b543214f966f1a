/*
 * Converts a dotted version string of two to four parts, each 0–255, into one int with major in
 * the top byte, returning 0 for any malformed input.
 */
namespace RALDATIA.DocumentScanners.Lorbevel;

internal static class VersionParser
{
    public static int VersionToInt(string version)
    {
        var versionParts = version.Split('.');

        if (versionParts.Length < 2 || versionParts.Length > 4)
        {
            return 0;
        }

        if (!byte.TryParse(versionParts[0], out var major))
        {
            return 0;
        }

        if (!byte.TryParse(versionParts[1], out var minor))
        {
            return 0;
        }

        byte build = 0;

        if (versionParts.Length >= 3)
        {
            if (!byte.TryParse(versionParts[2], out build))
            {
                return 0;
            }
        }

        byte revision = 0;
        if (versionParts.Length == 4)
        {
            if (!byte.TryParse(versionParts[3], out revision))
            {
                return 0;
            }
        }

        return major << 24 | minor << 16 | build << 8 | revision;
    }
}
