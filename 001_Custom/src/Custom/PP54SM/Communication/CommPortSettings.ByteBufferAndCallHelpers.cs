using System.Security;

namespace Custom.PP54SM.Communication
{
    internal sealed partial class CommPortSettings
    {
        /// <summary>
        /// Holds a raw reply buffer by reference.
        /// </summary>
        internal sealed class ByteBuffer
        {
            public byte[] Bytes { get; set; }
        }

        /// <summary>
        /// The SDK's hidden-string lookup. Its table is not in the tree: it decodes nothing and
        /// gives an empty string.
        /// </summary>
        [SecuritySafeCritical]
        internal static string ResolveStringEntry(int s, int @as, char by, char @do)
        {
            return string.Empty;
        }

        [SecuritySafeCritical]
        internal static string ConcatStrings<T0, T1>(T0 s, T1 @as, int by, int @do)
        {
            return string.Concat(s, @as);
        }
    }
}
