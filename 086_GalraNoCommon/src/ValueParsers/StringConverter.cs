/*
 * Parses loosely formatted strings into booleans, GUIDs, GUID arrays or any type that has a
 * TypeDescriptor converter. For empty or unparsable input, the bool and Guid paths return false,
 * null or the caller's default instead of throwing. ConvertValue tests bool, Guid and Guid? before
 * it falls back to the generic converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using static GalraNo.Common.Extensions.TypeExtensions;

namespace GalraNo.Common.ValueParsers
{
   public static class StringConverter
   {
      public static bool ToBoolValue(string value)
      {
         // Empty input yields false; bool.TryParse accepts "true" or "false" in any case, and any
         // other text is left to In with the listed values.
         if (string.IsNullOrEmpty(value))
            return false;
         else if (bool.TryParse(value, out bool result))
            return result;
         else
         return value.In("1", "true");
      }
      public static bool? ToNullableBoolValue(string value)
      {
         if (string.IsNullOrEmpty(value))
            return null;
         // Unlike ToBoolValue, empty input gives null rather than false.
         return bool.TryParse(value, out bool result) ? result : value.In("1", "true");
      }

      public static Guid? ToNullableGuidValue(string value)
      {
         if (string.IsNullOrEmpty(value))
            return null;
         if (Guid.TryParse(value, out Guid result))
            return result;
         return null;
      }

      public static Guid[] ToNullableGuidsValue(string value)
      {
         if(string.IsNullOrEmpty(value))
            return null;
         // Both '|' and ',' split items, and unparsable pieces, including blanks from doubled
         // separators, are dropped. So "x|<guid>" yields one GUID, and input with no valid GUID
         // yields an empty array rather than null.
         var strArray = value.Split('|', ',');
         var result = new List<Guid>();
         foreach (var item in strArray)
         {
            if(Guid.TryParse(item, out var guid))
            {
               result.Add(guid);
            }
         }
         return result.ToArray();
      }

      public static T ConvertValue<T>(this string stringValue, T defaultValue = default)
      {
         if (string.IsNullOrEmpty(stringValue))
            return defaultValue;
         Type type = typeof(T);
         if(type == typeof(bool))
         {
            // "1" and "0" are checked first because bool.TryParse rejects digits.
            if (stringValue == "1")
               return (T)(object)true;

            if (stringValue == "0")
               return (T)(object)false;

            return bool.TryParse(stringValue, out var result) ? (T)(object)result : defaultValue;
         }

         if(type == typeof(Guid))
         {
            return Guid.TryParse(stringValue, out var result) ? (T)(object)result : defaultValue;
         }

         // For Guid?, unparsable text returns defaultValue here instead of reaching the generic
         // converter.
         if (Nullable.GetUnderlyingType(type) == typeof(Guid))
         {
            var guidResult = StringConverter.ToNullableGuidValue(stringValue);
            return guidResult.HasValue ? (T)(object)guidResult : defaultValue;
         }
         // Parses with invariant culture, so "2.5" becomes 2.5 as a double whatever the thread
         // culture; malformed text throws here, unlike in the branches above.
         var converter = TypeDescriptor.GetConverter(type); //handles conversion for: bool? DateTime.
         if (converter.CanConvertFrom(typeof(String)))
         {
            // string to destination type
            return (T)converter.ConvertFromInvariantString(stringValue);
         }

         // This is reached only for types whose converter cannot read from a string.
         return defaultValue;
      }
   }
}
