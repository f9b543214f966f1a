/*
 * Resolves an enum value's label from the DisplayAttribute on its member, falling back to the
 * member's name. The language overload swaps the thread's CurrentUICulture for the duration of the
 * lookup, so resource-backed names come out in that language, and restores it in finally even when
 * the lookup throws.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace GalraNo.Common.Extensions
{
    public static class EnumExtensions
    {
        public static string GetDisplayName(this Enum value, string languageCode)
        {
            if (value == null) return "";
            var savedCulture = CultureInfo.CurrentUICulture;
            try
            {
                CultureInfo.CurrentUICulture = new CultureInfo(languageCode);
                return value.GetDisplayName();
            }
            finally
            {
                CultureInfo.CurrentUICulture = savedCulture;
            }
        }
        public static string GetDisplayName(this Enum value)
        {
            if (value == null)
            {
                return "";
            }

            var enumValue = value.ToString();
            // GetField finds nothing when the value is not a single named member, such as an
            // undefined number or a flags combination whose ToString gives "A, B".
            var field = value.GetType().GetField(enumValue);
            if (field == null)
            {
                return "";
            }
            var objectAttributes = field.GetCustomAttributes(typeof(DisplayAttribute), false) as DisplayAttribute[];
            if (objectAttributes == null || !objectAttributes.Any())
            {
                return enumValue;
            }

            // Only the first DisplayAttribute is used, and GetName returns the localized resource
            // text when one is configured.
            return objectAttributes[0].GetName();
        }
    }
}
