/*
 * Finds a localized label for an enum value through the resource type named in its Display
 * attribute. It tries the current UI culture first, then a fallback culture, and finally returns
 * the value's own name, so the result is never empty unless that name is.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace GalraNo.Common.Helpers
{
   public static class EnumDisplayNameHelper
   {
      public static string GetSafeDisplayName(this Enum enumValue, string fallbackLanguage = "en")
      {
         var member = enumValue.GetType().GetMember(enumValue.ToString()).FirstOrDefault();
         // An undefined numeric value, such as 7 with no matching member, formats as "7" and
         // matches no member, so the plain text is returned.
         if (member == null) return enumValue.ToString();

         var displayAttr = member.GetCustomAttribute<DisplayAttribute>();
         if (displayAttr == null) return enumValue.ToString();

         // This reads the static ResourceManager property that generated resource classes expose;
         // with no ResourceType the manager is null, and every lookup below yields null.
         var resourceManager = displayAttr.ResourceType?
             .GetProperty("ResourceManager", BindingFlags.Public | BindingFlags.Static)?
             .GetValue(null) as ResourceManager;

         var resourceKey = displayAttr.Name;

         // Try CurrentUICulture
         string displayName = resourceManager?.GetString(resourceKey, CultureInfo.CurrentUICulture);

         // If nothing found, fallback to a specific culture (e.g., "en")
         if (string.IsNullOrWhiteSpace(displayName))
         {
            // GetCultureInfo throws CultureNotFoundException for an unknown fallbackLanguage.
            var fallbackCulture = CultureInfo.GetCultureInfo(fallbackLanguage);
            displayName = resourceManager?.GetString(resourceKey, fallbackCulture);
         }

         return string.IsNullOrWhiteSpace(displayName) ? enumValue.ToString() : displayName;
      }
   }
}
