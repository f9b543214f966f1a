namespace RALDATIA.Common;

/// <summary>
/// Languages the player's screens are offered in; stored in "Application.Language" as a culture name.
/// </summary>
public enum UiLanguage
{
	English,
	German,
}

public static partial class UiLanguageExtensions
{
	public static string ToCultureString(this UiLanguage language)
	{
		return language == UiLanguage.German ? "de-DE" : "en-US";
	}

	/// <summary>
	/// Any German culture ("de", "de-DE", "de-AT"...) is German; everything else is English.
	/// </summary>
	public static UiLanguage ParseFromCultureString(this string culture)
	{
		return culture != null && culture.StartsWith("de", StringComparison.OrdinalIgnoreCase) ? UiLanguage.German : UiLanguage.English;
	}
}
