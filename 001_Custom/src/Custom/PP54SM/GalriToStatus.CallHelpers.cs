using System;
using System.IO;
using System.Security;

namespace Custom.PP54SM
{
    public partial class GalriToStatus
    {
        /// <summary>
        /// The SDK's hidden-string lookups. Their tables are not in the tree: they decode nothing
        /// and give an empty string.
        /// </summary>
        [SecuritySafeCritical]
        internal static string LookupCachedString(char s, Type @as, int by, int @do)
        {
            return string.Empty;
        }

        [SecuritySafeCritical]
        internal static string LookupCachedLabel(int s, int @as, long by)
        {
            return string.Empty;
        }

        [SecuritySafeCritical]
        internal static string FormatMessage<T0, T1, T2>(T0 s, T1 @as, T2 by, int @do, int @if)
        {
            return string.Format((string)(object)s, @as, by);
        }

        [SecuritySafeCritical]
        internal static bool FileExists<T0>(T0 s, int @as, char by) where T0 : class
        {
            return File.Exists((string)(object)s);
        }

        [SecuritySafeCritical]
        internal static string GetExceptionMessage<T0>(T0 s, int @as, int by) where T0 : Exception
        {
            return s.Message;
        }
    }
}
