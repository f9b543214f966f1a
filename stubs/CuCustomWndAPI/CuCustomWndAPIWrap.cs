// Stand-in for Custom's CuCustomWndAPI .NET wrapper: the library object, the installed printer list and
// the opened device with its full status. The one installed printer is the simulated one of StandIn.
using System;

namespace Custom.CuCustomWndAPI
{
    public class CuCustomWndAPIWrap
    {
        public enum CcwLogVerbosity
        {
            Off,
            Error,
            Info,
            Debug,
        }

        public enum OpenDeviceMode
        {
            SizeDriverDpi,
            SizePrinterDpi,
        }

        private bool _initialized;

        public CuCustomWndAPIWrap(CcwLogVerbosity verbosity)
        {
        }

        public void InitLibrary() => _initialized = true;

        public void DeInitLibrary() => _initialized = false;

        public void SetOpenDeviceMode(OpenDeviceMode mode)
        {
        }

        public InstalledPrinter[] EnumInstalledPrinters()
        {
            CheckInitialized();
            return new[] { new InstalledPrinter(StandIn.PrinterName, !StandIn.Offline) };
        }

        public CuCustomWndDevice OpenInstalledPrinter(string printerName)
        {
            CheckInitialized();
            if (printerName != StandIn.PrinterName)
            {
                throw new InvalidOperationException($"Printer '{printerName}' is not installed.");
            }

            return new CuCustomWndDevice();
        }

        private void CheckInitialized()
        {
            if (!_initialized) throw new InvalidOperationException("Library is not initialized.");
        }
    }

    public class InstalledPrinter
    {
        public InstalledPrinter(string name, bool online)
        {
            PrinterName = name;
            PrinterOnline = online;
        }

        public string PrinterName { get; }

        public bool PrinterOnline { get; }
    }

    public class CuCustomWndDevice
    {
        private bool _terminated;

        public void Terminate() => _terminated = true;

        public PrinterStatus GetPrinterFullStatus()
        {
            if (_terminated || StandIn.Offline) throw new InvalidOperationException("Device is not connected.");
            return new PrinterStatus(StandIn.Status);
        }
    }

    /// <summary>The status word; each Sts property is one of its bits.</summary>
    public class PrinterStatus
    {
        public const uint NoPaper = 0x01, NearEndPaper = 0x04, PaperJam = 0x0100, VirtualPaperEnd = 0x0800,
            Spooling = 0x010000, PaperRolling = 0x020000;

        public PrinterStatus(uint status) => StatusDWORD = status;

        public uint StatusDWORD { get; }
        public bool StsNOPAPER => (StatusDWORD & NoPaper) != 0;
        public bool StsNEARENDPAP => (StatusDWORD & NearEndPaper) != 0;
        public bool StsPAPERJAM => (StatusDWORD & PaperJam) != 0;
        public bool StsVIRTUALPAPEREND => (StatusDWORD & VirtualPaperEnd) != 0;
        public bool StsSPOOLING => (StatusDWORD & Spooling) != 0;
        public bool StsPAPERROLLING => (StatusDWORD & PaperRolling) != 0;
    }

    /// <summary>The simulated installed printer: a test sets its status word (PrinterStatus bits) or takes it offline.</summary>
    public static class StandIn
    {
        public const string PrinterName = "CUSTOM TG2480-H (stand-in)";

        public static uint Status { get; set; }

        public static bool Offline { get; set; }
    }
}
