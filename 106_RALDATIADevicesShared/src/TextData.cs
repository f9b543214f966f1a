/*
 * A text value with its type, serialized to JSON with the type written as its name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RALDATIA.Devices.Shared
{
    public class TextData
    {
        public string? Value { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TextDataType Type { get; set; }
    }
}
