using System;
using System.IO;
using System.Security;

namespace Custom.PP54SM.Printer
{
    /// <summary>
    /// The PP54 with the dual feeder, picked by CybeNix.DetectPrinterModel when the printer reports
    /// the aligned feature. Like Pp54Printer it overrides no operation.
    /// </summary>
    class PP54DualFeeder : LandaBex
    {
        public PP54DualFeeder()
        {
            this.SelectedModel = SupportedModels.PP54_DUAL_FEEDER;
        }

        [SecuritySafeCritical]
        internal static Type GetObjectType<T0>(T0 s, int @as, int by)
        {
            return s.GetType();
        }

        [SecuritySafeCritical]
        internal static bool IsEarlierThan(DateTime s, DateTime @as, char by, char @do)
        {
            return s < @as;
        }

        [SecuritySafeCritical]
        internal static StreamWriter CreateTextWriter<T0>(T0 s, char @as, int by) where T0 : class
        {
            return File.CreateText((string)(object)s);
        }
    }
}
