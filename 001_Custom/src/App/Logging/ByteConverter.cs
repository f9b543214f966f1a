using System;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace App.Logging
{
    internal static class ByteConverter
    {
        /// <summary>
        /// Bytes as hex pairs, e.g. { 0x1B, 0x40 } gives "1B-40"; null gives an empty string.
        /// </summary>
        public static string ToHex(byte[] data)
        {
            return data == null ? string.Empty : BitConverter.ToString(data);
        }

        /// <summary>
        /// The Description attribute text of an enum member, or the member name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }

        /// <summary>
        /// Total size in bytes of the files in a folder and its subfolders.
        /// </summary>
        public static long GetDirectorySize(string path)
        {
            return new DirectoryInfo(path).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length);
        }
    }

    internal static class EnumDescriptions
    {
        public static string GetDescription(Enum value)
        {
            return ByteConverter.GetDescription(value);
        }
    }
}
