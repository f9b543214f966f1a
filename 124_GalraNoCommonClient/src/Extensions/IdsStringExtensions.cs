namespace GalraNo.Common.Client.Extensions;

/// <summary>
/// Reading back the comma-separated id lists that <see cref="StringExtensions.JoinIds"/> writes.
/// </summary>
public static class IdsStringExtensions
{
    /// <summary>
    /// Ids separated by commas (spaces around them allowed); a part that is not a Guid is skipped.
    /// </summary>
    public static Guid[] SplitIds(this string ids)
    {
        return (ids ?? string.Empty)
            .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Select(x => Guid.TryParse(x, out var id) ? id : Guid.Empty)
            .Where(x => x != Guid.Empty)
            .ToArray();
    }
}
