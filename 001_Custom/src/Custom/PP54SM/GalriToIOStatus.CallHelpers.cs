using System.Diagnostics;
using System.Reflection;
using System.Security;
using System.Text;

namespace Custom.PP54SM
{
    public partial class GalriToIOStatus
    {
        /// <summary>
        /// The SDK's hidden-string lookup. Its table is not in the tree: it decodes nothing and
        /// gives an empty string.
        /// </summary>
        [SecuritySafeCritical]
        internal static string DecodeString(int s, char @as, int by)
        {
            return string.Empty;
        }

        [SecuritySafeCritical]
        internal static MethodBase GetFrameMethod<T0>(T0 s, char @as, int by) where T0 : StackFrame
        {
            return s.GetMethod();
        }

        [SecuritySafeCritical]
        internal static Encoding GetEncoding(int s, int @as)
        {
            return Encoding.ASCII;
        }
    }
}
