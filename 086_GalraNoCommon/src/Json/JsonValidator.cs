/*
 * Reports whether a string parses as one well-formed JSON document; the parsed document is
 * disposed at once.
 */
using System;
using System.Text.Json;

namespace GalraNo.Common.Json
{
   public static class JsonValidator
   {
      public static bool IsValid(string input)
      {
         // Null, empty and whitespace-only input count as invalid without a parse.
         if (string.IsNullOrWhiteSpace(input))
            return false;

         try
         {
            using var _ = JsonDocument.Parse(input);
            return true;
         }
         catch (JsonException)
         {
            return false;
         }
         catch (ArgumentException)
         {
            return false;
         }
      }
   }
}
