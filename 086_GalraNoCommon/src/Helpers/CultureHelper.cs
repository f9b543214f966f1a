/*
 * Applies one culture to both formatting and resource lookup on the current thread, optionally
 * mapping a short language code to a culture name first.
 */
using System.Globalization;
using System.Threading;

namespace GalraNo.Common.Helpers
{
   public static class CultureHelper
   {
      /// <summary>
      /// Sets the thread culture.
      /// </summary>
      /// <param name="cultureString">The culture string.</param>
      public static void SetThreadCulture(string cultureString)
      {

         // Null or empty input falls back to "en"; a name that .NET does not recognize makes the
         // constructor throw CultureNotFoundException.
         CultureInfo culture = new CultureInfo(string.IsNullOrEmpty(cultureString) ? "en" : cultureString);

         Thread.CurrentThread.CurrentCulture = culture;

         Thread.CurrentThread.CurrentUICulture = culture;
      }

      public static void SetThreadCultureFromLanguage(string language)
      {
         var culture = LanguageToCultureName(language);
         SetThreadCulture(culture);
      }

      public static string LanguageToCultureName(string language)
      {
         string culture = "en-EN";
         // The match ignores case through ToLower; null and any code other than "en" or "de" keep
         // the default "en-EN".
         switch (language?.ToLower())
         {
            case "en":
               culture = "en-EN";
               break;

            case "de":
               culture = "de-DE";
               break;
         }
         return culture;
      }
   }
}
