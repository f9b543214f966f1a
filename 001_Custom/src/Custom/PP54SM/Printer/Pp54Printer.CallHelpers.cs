using System;
using System.Reflection;
using System.Security;
using System.Threading;

namespace Custom.PP54SM.Printer
{
    partial class Pp54Printer
    {
        [SecuritySafeCritical]
        internal static bool IsSameOrSubclassType<T0, T1>(T0 s, T1 @as, int by, int @do) where T0 : Type where T1 : Type
        {
            return s == @as || s.IsSubclassOf(@as);
        }

        [SecuritySafeCritical]
        internal static string ConvertToString<T0>(T0 s, int @as, char by)
        {
            return Convert.ToString(s);
        }

        [SecuritySafeCritical]
        internal static bool WaitForHandle<T0>(T0 s, int @as, int by, int @do) where T0 : WaitHandle
        {
            return s.WaitOne(@as);
        }

        [SecuritySafeCritical]
        internal static Type GetReflectedType<T0>(T0 s, int @as, int by) where T0 : MemberInfo
        {
            return s.ReflectedType;
        }

        [SecuritySafeCritical]
        internal static string FormatText<T0, T1, T2, T3>(T2 s, T0 @as, T1 by, T3 @do, int @if, int @in) where T2 : class
        {
            return string.Format((string)(object)s, @as, by, @do);
        }
    }
}
