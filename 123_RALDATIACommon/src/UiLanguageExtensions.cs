using System.Globalization;

namespace RALDATIA.Common;

/// <summary>
/// Language names of the user interface ("en", "de") as cultures. Partial: the agent adds its
/// UiLanguage conversions in its own file.
/// </summary>
public static partial class UiLanguageExtensions
{
	/// <summary>
	/// A two-letter language name gives its neutral culture; an empty name gives English.
	/// </summary>
	public static CultureInfo LanguageToCulture(string language)
	{
		return new CultureInfo(string.IsNullOrEmpty(language) ? "en" : language);
	}
}
