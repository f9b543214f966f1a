/*
 * Stores TimeSpan values in JSON as strings in the constant format and parses them back with
 * invariant culture.
 */
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GalraNo.Common
{
   public sealed class TimeSpanToStringConverter : JsonConverter<TimeSpan>
   {
      public override TimeSpan Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
      {
         // A JSON null gives a null string, which TimeSpan.Parse rejects with
         // ArgumentNullException.
         var s = reader.GetString();
         return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
      }

      public override void Write(Utf8JsonWriter writer, TimeSpan value, JsonSerializerOptions options)
      {
         // For example, 1 day and 2 hours is written as "1.02:00:00", which the invariant Parse
         // reads back unchanged.
         writer.WriteStringValue(value.ToString());
      }
   }
}
