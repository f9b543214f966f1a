using System.Collections;
using System.Globalization;

namespace GalraNo.Common.Client.Extensions;

/// <summary>
/// Query string helpers of the service clients.
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// Appends <c>name=value</c> to the url; a collection adds <c>name=v</c> once per item.
    /// Dates go out in round-trip format.
    /// </summary>
    public static string AddParameter(this string url, string name, object value)
    {
        if (value is IEnumerable values and not string)
        {
            foreach (var item in values)
            {
                url = Append(url, name, item);
            }

            return url;
        }

        return Append(url, name, value);
    }

    /// <summary>
    /// Appends the parameter only when the value is not null.
    /// </summary>
    public static string AddParameterIfDefined(this string url, string name, object value)
        => value == null ? url : url.AddParameter(name, value);

    public static string AddSlashIfNeed(this string url)
        => url.EndsWith('/') ? url : url + "/";

    /// <summary>
    /// Comma-separated values; null stays null.
    /// </summary>
    public static string JoinValues<T>(this IEnumerable<T> values)
        => values == null ? null : string.Join(",", values);

    /// <summary>
    /// Comma-separated ids; null stays null.
    /// </summary>
    public static string JoinIds(this IEnumerable<Guid> ids) => ids.JoinValues();

    private static string Append(string url, string name, object value)
    {
        var separator = url.Contains('?') ? "&" : "?";
        return url + separator + Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(Format(value));
    }

    private static string Format(object value) => value switch
    {
        null => string.Empty,
        DateTime dateTime => dateTime.ToString("O", CultureInfo.InvariantCulture),
        DateTimeOffset dateTimeOffset => dateTimeOffset.ToString("O", CultureInfo.InvariantCulture),
        IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString()
    };
}
