/*
 * Converts between strings, streams and byte arrays in memory. The copying methods read from the
 * source stream's current position to its end, and decoding assumes UTF-8.
 */
namespace GalraNo.Common.Helpers
{
    public static class StreamHelper
    {
        public static Stream StreamFromString(string s)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            // Rewinding lets the caller read from the start; the writer is left undisposed because
            // disposing it would also close the returned stream.
            stream.Position = 0;
            return stream;
        }

        public static byte[] StreamToByteArray(Stream stream)
        {
            using var memoryStream = new MemoryStream();
            stream.CopyTo(memoryStream);
            return memoryStream.ToArray();
        }

        public static string StreamToString(Stream stream)
        {
            using var memoryStream = new MemoryStream();
            stream.CopyTo(memoryStream);
            // The buffered bytes are decoded as UTF-8.
            return System.Text.Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
        }
    }
}
