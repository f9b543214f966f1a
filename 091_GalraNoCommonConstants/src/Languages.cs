/*
 * Two-letter language codes with a fallback to English when none is given.
 */
namespace GalraNo.Common.Constants
{
    public static class Languages
    {
        public const string English = "en";
        public const string German = "de";
        public const string Italian = "it";
        public const string French = "fr";
        public const string Default = English;

        public static string GetLanguageOrDefault(string language)
        {
            // Only null or empty input falls back; whitespace-only strings are returned unchanged.
            return string.IsNullOrEmpty(language) ? Default : language;
        }
    }
}
