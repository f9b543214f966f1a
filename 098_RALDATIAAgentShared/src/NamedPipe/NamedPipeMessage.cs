using System;
using System.IO;
using System.Text.Json;

namespace RALDATIA.Agent.Shared.NamedPipe
{
    /// <summary>
    /// Wire form of one pipe message: the payload's type name and its JSON, so the receiver gets
    /// back an object of the sender's type.
    /// </summary>
    internal static class NamedPipeMessage
    {
        public static void Write(Stream stream, object data)
        {
            using var writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, true);
            var type = data.GetType();
            writer.Write(type.AssemblyQualifiedName ?? type.FullName);
            writer.Write(JsonSerializer.Serialize(data, type));
            writer.Flush();
        }

        public static object Read(Stream stream)
        {
            using var reader = new BinaryReader(stream, System.Text.Encoding.UTF8, true);
            var typeName = reader.ReadString();
            var json = reader.ReadString();
            var type = Type.GetType(typeName, true);
            return JsonSerializer.Deserialize(json, type);
        }
    }
}
