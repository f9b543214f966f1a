/*
 * Converts enums to and from JSON. Reading accepts a number, a numeric string or a member name.
 * Writing always emits the underlying integer.
 */
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GalraNo.Common.Json
{
   public sealed class StringToEnumJsonConverter<TEnum> : JsonConverter<TEnum>
      where TEnum : struct, Enum
   {
      public override TEnum Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
      {
         // Numbers outside Int32 range fail TryGetInt32 and end in the exception, while any
         // in-range integer is cast even if no member defines it.
         if (reader.TokenType == JsonTokenType.Number && reader.TryGetInt32(out int i))
            return (TEnum)Enum.ToObject(typeof(TEnum), i);

         if (reader.TokenType == JsonTokenType.String)
         {
            string? enumString = reader.GetString();

            if (int.TryParse(enumString, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
               return (TEnum)Enum.ToObject(typeof(TEnum), i);
            
            // Matches names case-insensitively, so "red" and "Red" give the same member; text such
            // as "A, B" parses as combined flags.
            if (Enum.TryParse(enumString, true, out TEnum result))
               return result;
         }

         throw new JsonException($"Unable to convert value to {typeof(TEnum).Name}.");
      }

      public override void Write(Utf8JsonWriter writer, TEnum value, JsonSerializerOptions options)
         => writer.WriteNumberValue(Convert.ToInt32(value, CultureInfo.InvariantCulture));
   }
}
