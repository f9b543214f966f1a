using System;
using System.Globalization;

namespace RALDATIA.Common.Extensions;

public static class StringExtensions
{
	/// <summary>
	/// Replaces every "{{name}}" in the template with the value as invariant text; a null value
	/// gives an empty string.
	/// </summary>
	public static string ReplacePlaceholder(this string template, string name, object value)
	{
		var text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
		return template.Replace("{{" + name + "}}", text, StringComparison.Ordinal);
	}

	/// <summary>
	/// string.Format with the current culture: "{0}" placeholders take the arguments in order.
	/// </summary>
	public static string FormatWith(this string format, params object[] args)
	{
		return string.Format(format, args);
	}
}
