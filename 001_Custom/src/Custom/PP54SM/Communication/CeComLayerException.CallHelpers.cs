using System;
using System.Security;

namespace Custom.PP54SM.Communication
{
    sealed partial class CeComLayerException
    {
        [SecuritySafeCritical]
        internal static double GetTimeSpanMilliseconds(ref TimeSpan s, int @as, int by)
        {
            return s.TotalMilliseconds;
        }

        [SecuritySafeCritical]
        internal static int GetStringLength<T0>(T0 s, int @as, int by) where T0 : class
        {
            return ((string)(object)s).Length;
        }

        [SecuritySafeCritical]
        internal static Type GetExceptionType<T0>(T0 s, int @as, char by) where T0 : Exception
        {
            return s.GetType();
        }
    }
}
