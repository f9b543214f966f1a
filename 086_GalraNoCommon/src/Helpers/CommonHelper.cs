/*
 * Assigns a named public property on any object through reflection, but only when a condition
 * holds, and fills a dictionary key only when it is missing or empty. Each reflective method first
 * looks up the property on the runtime type of the source and throws if the name does not match.
 * It then reads or tests the current state, and writes only when that check passes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GalraNo.Common.Helpers
{
   public static class CommonHelper
   {
      /// <summary>
      /// getValue is called only when condition returns true, so a costly or side-effecting value
      /// is never computed for a skipped assignment.
      /// </summary>
      public static void SetWithCondition<T, V>(this T source, string propertyName, Func<T, bool> condition, Func<V> getValue)
      {
         var propertyInfo = source.GetType().GetProperty(propertyName);
         if (propertyInfo == null)
         {
            throw new InvalidOperationException($"'{propertyName}' is not a property of {source.GetType()}");
         }

         if (condition(source))
         {
            propertyInfo.SetValue(source, getValue());
         }
      }

      public static void SetWithCondition<T, V>(this T source, string propertyName, Func<T, bool> condition, V newValue)
      {
         var propertyInfo = source.GetType().GetProperty(propertyName);
         if (propertyInfo == null)
         {
            throw new InvalidOperationException($"'{propertyName}' is not a property of {source.GetType()}");
         }

         if (condition(source))
         {
            propertyInfo.SetValue(source, newValue);
         }
      }

      public static void SetIfNullYet<T>(this T source, string propertyName, object newValue)
      {
         var propertyInfo = source.GetType().GetProperty(propertyName);
         if (propertyInfo == null)
         {
            throw new InvalidOperationException($"'{propertyName}' is not a property of {source.GetType()}");
         }

         // A non-nullable value-type property always boxes to a non-null object, so it is never
         // overwritten here.
         if (propertyInfo.GetValue(source) == null)
         {
            propertyInfo.SetValue(source, newValue);
         }
      }
      public static void SetIfNotDefinedYet<T>(this T source, string propertyName, string newValue)
      {
         var propertyInfo = source.GetType().GetProperty(propertyName);
         if (propertyInfo == null)
         {
            throw new InvalidOperationException($"'{propertyName}' is not a property of {source.GetType()}");
         }

         // The property must hold a string or null, or the cast throws; null and "" both count as
         // not yet defined.
         if (string.IsNullOrEmpty((string)propertyInfo.GetValue(source)))
         {
            propertyInfo.SetValue(source, newValue);
         }
      }
      public static void SetIfNotDefinedYet(this IDictionary<string, string> dictionary, string key, string newValue)
      {
         // A missing key is added, an existing null or "" is replaced, and a non-empty value is
         // kept; for example, {"a":""} with ("a","x") becomes {"a":"x"}.
         if (dictionary.TryGetValue(key, out var value))
         {
            if(string.IsNullOrEmpty(value))
            {
               dictionary[key] = newValue;
            }
         }
         else
         {
            dictionary.Add(key, newValue);
         }
      }
   }
}
