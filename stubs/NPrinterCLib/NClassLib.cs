// Stand-in for NPI's NPrinterCLib: printer list and status of the one simulated printer (StandIn).
using System.Text;

namespace NPrinterCLib
{
    public class NClassLib
    {
        /// <summary>
        /// Comma-separated printer names. With a null buffer only the size needed is set.
        /// </summary>
        public int NEnumPrinters(StringBuilder printers, ref long size)
        {
            var list = StandIn.PrinterName + ",";
            size = list.Length + 1;
            printers?.Append(list);
            return 0;
        }

        /// <summary>0 with the status bits; -5 when the printer is offline; -1 for an unknown printer.</summary>
        public int NGetStatus(string printerName, out long status)
        {
            status = 0;
            if (printerName != StandIn.PrinterName) return -1;
            if (StandIn.Offline) return -5;
            status = StandIn.Status;
            return 0;
        }
    }

    /// <summary>The simulated printer: a test sets its status bits (1 paper out, 2 near end, 4 error, 8 cover) or takes it offline.</summary>
    public static class StandIn
    {
        public const string PrinterName = "NPI Integration Thermal (stand-in)";

        public static long Status { get; set; }

        public static bool Offline { get; set; }
    }
}
