/*
 * Normalizes every DateTime read from or written to JSON to UTC, and writes it in the round-trip
 * "O" format.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GalraNo.Common.Json
{
   public sealed class UtcDateTimeJsonConverter : JsonConverter<DateTime>
   {
      public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
      {
         var value = reader.GetDateTime();
         // A Local value is converted to UTC; an Unspecified one, such as text with no offset, is
         // relabeled as UTC without shifting, so 10:00 stays 10:00 UTC.
         return value.Kind switch
         {
            DateTimeKind.Utc => value,
            DateTimeKind.Local => value.ToUniversalTime(),
            _ => DateTime.SpecifyKind(value, DateTimeKind.Utc)
         };
      }

      public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
      {
         var utcValue = value.Kind switch
         {
            DateTimeKind.Utc => value,
            DateTimeKind.Local => value.ToUniversalTime(),
            _ => DateTime.SpecifyKind(value, DateTimeKind.Utc)
         };
         // "O" on a UTC value ends in "Z" and carries seven fractional-second digits.
         writer.WriteStringValue(utcValue.ToString("O"));
      }
   }
}
