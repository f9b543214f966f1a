/*
 * Drives a USB printer through native calls into CeSMLm.dll. Initialization counts the attached
 * printers and checks a system error code, and status polling reads a 32-bit status word.
 * ParsePaperStatus decodes that word into a PaperStatus and stores it in LastPaperStatus. Image
 * printing runs a background monitor alongside the base DefaultPrintImage call, and the monitor
 * decides the final result. The _errorShowed flag, kept across initialization attempts, stops
 * consecutive throwing native calls from being logged more than once.
 */
using System.Runtime.InteropServices;

using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;

using NLog;

namespace RALDATIA.Printers.VKP80III;

public class VKP80III : Devices.Common.Devices.Printer<Options>
{
    /// <summary>
    /// Returns the number of printers found and writes a system error code to dwSysErr; zero
    /// printers or a nonzero code fail initialization.
    /// </summary>
    [DllImport("CeSMLm.dll", EntryPoint = "CePrnInitCeUsbSI", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint CePrnInitCeUsbSI(out uint dwSysErr);

    /// <summary>
    /// Fills status with a 32-bit status word for device dev; GetStatus treats a nonzero return as
    /// failure.
    /// </summary>
    [DllImport("CeSMLm.dll", EntryPoint = "CePrnGetStsUsb", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint CePrnGetStsUsb(int dev, ref uint status, ref uint error);

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    private bool _errorShowed;
    /// <summary>
    /// Last masked paper byte traced by ParsePaperStatus; it starts at zero, so nothing is traced
    /// until a paper bit is first set.
    /// </summary>
    private byte _loggedPaperStatus;

    public override string ManufacturerName => "Custom";
    public override string ModelName => "Generic";

    protected override async Task<DeviceOperationResult> InitializeImplementation()
    {
        // Base initialization must succeed first; its failure is thrown, not returned, and its
        // result is what a fully successful call returns.
        var initResult = await base.InitializeImplementation();
        DeviceOperationException.ThrowIfNotSuccessful(initResult);

        uint sts;
        uint count;
        try
        {
            count = CePrnInitCeUsbSI(out sts);
            _errorShowed = false;
        }
        catch (Exception ex)
        {
            if (!_errorShowed)
            {
                _logger.Error(ex, "CePrnInitCeUsbSI call failed");
            }

            _errorShowed = true;
            return new DeviceOperationResult(false, "Could not initialize printer");
        }
        
        if (count == 0)
        {
            if (!_errorShowed)
            {
                _logger.Trace($"CePrnInitCeUsbSI returned: {count} - number of printers");
            }

            _errorShowed = true;
            return new DeviceOperationResult(false, "Printer not found by CeSMLm.dll");
        }

        if (sts != 0)
        {
            if (!_errorShowed)
            {
                _logger.Error($"CePrnInitCeUsbSI error: {sts}");
            }

            _errorShowed = true;
            return new DeviceOperationResult(false, "Error due to initializing printer");
        }

        return initResult;
    }

    protected override Task<PaperStatus> GetPaperStatusInt()
    {
        uint status = 0;
        var result = GetStatus(ref status);
        if (!result)
        {
            return Task.FromResult(PaperStatus.Error);
        }

        return Task.FromResult(ParsePaperStatus(status));
    }

    protected override async Task<DeviceOperationResult> PrintImageInt(byte[] data)
    {
        // Cancelled only when the print call fails, so the monitor stops instead of running until
        // its timeout.
        var cancellationTokenSource = new CancellationTokenSource();

        // The monitor starts before printing and polls every 100 ms; the timeout counts from this
        // start because lastStatusOk is never updated.
        var taskMonitorPrinter = Task.Factory.StartNew(() =>
        {
            var lastStatusOk = DateTime.Now;
            var recoveryStatus = false;
            const byte printBusy = 4;
            const byte printRecovery = 8;
            uint statInt = 0;
            while (true)
            {
                var result = GetStatus(ref statInt);
                if (!result)
                {
                    _logger.Error("Monitor printer status failed");
                    return new DeviceOperationResult(false, "Printer status could not be determined");
                }

                var paperStatus = ParsePaperStatus(statInt);
             
                string reason = string.Empty;
                // A paper status rejected by PaperStatusIsOkForPrinting ends monitoring as a
                // failure with its reason.
                if (!PaperStatusIsOkForPrinting(paperStatus, ref reason))
                {
                    return new DeviceOperationResult(false, reason);
                }
                      
                // Takes bits 8 to 15 of the status word, so printBusy and printRecovery select
                // bits 10 and 11 of the full word.
                var printerState = (byte) ((statInt >> 8) & 0b1101111);
                var paperStateOk = (printerState & (printBusy | printRecovery)) != 0;
              
                // Success needs a busy or recovery state first and then its clearing: a poll of
                // 0x0400 gives printerState 4 and sets recoveryStatus, and a later poll of 0
                // returns success. If busy is never seen, only cancellation or the timeout ends
                // the loop.
                if (paperStateOk)
                {
                    recoveryStatus = true;
                }
                else if (recoveryStatus)
                {
                    return new DeviceOperationResult(true);
                }

                if (cancellationTokenSource.Token.IsCancellationRequested)
                {
                    return new DeviceOperationResult(true, "Monitoring canceled");
                }
                
                if (DateTime.Now - lastStatusOk > Options.PrintTimeout)
                {
                    reason = $"Printer monitor timed out. {(paperStateOk ? "Printing was started." : "Printing was NOT started.")}";
                    _logger.Error(reason);
                    return new DeviceOperationResult(false, reason);
                }
                Thread.Sleep(100);
            }
        }, cancellationTokenSource.Token);
        
        // On print failure the monitor is cancelled and not awaited; it exits at its next
        // cancellation check.
        var printResult = await DefaultPrintImage(data);
        if (!printResult.IsSuccessful)
        {
            cancellationTokenSource.Cancel();
            return printResult;
        }

        // After a successful print call the result comes from the monitor, so this waits for the
        // printer to finish or time out.
        return await taskMonitorPrinter; 
        
    }

    protected override async Task<DeviceOperationResult> PrintPdfInt(Stream data, int fromPage = 0, int toPage = 0)
    {
        return await PrintPdfIntImplementation(data, Options.PrinterName, fromPage, toPage);
    }

    private bool GetStatus(ref uint status)
    {
        uint error = 0;
        uint result;
        try
        {
            result = CePrnGetStsUsb(0, ref status, ref error); 
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "CePrnGetStsUsb call failed");
            return false;
        }
        
        // A nonzero return also sets State to Alert, while a thrown call leaves State unchanged.
        if (result != 0)
        {
            State = DeviceState.Alert;
            _logger.Error("CePrnGetStsUsb returned: {0}, status: {1}, error: {2}", result, status, error);
            return false;
        }

        return true;
    }

    private PaperStatus ParsePaperStatus(uint status)
    {   
        // Bits 16 to 23 of the status word; bit 0x40 of this byte is paper jam.
        var stat = (byte) ((status >> 16) & 0b1101011);
        // Keeps bits 0x80, 0x40, 0x04 and 0x01 of the low byte; 0x01 means no paper, and 0x04 or
        // 0x40 mean near end.
        var paper = (byte) (status & 0b11000101);

        LastPaperStatus = RetrieveOriginalStatus();

        // Only changes in the masked paper byte are traced, so a cover or jam change alone logs
        // nothing.
        if (_loggedPaperStatus != paper)
        {
            _logger.Trace($"Paper status changes to: {LastPaperStatus}. Full code: {status}. Paper status: {paper}");
            _loggedPaperStatus = paper;
        }
        
        PaperStatus RetrieveOriginalStatus()
        {
            // Cover open takes precedence over a jam, a jam over paper out, and paper out over
            // near end.
            if ((status & (uint)(Stat.COVER_OPEN1 | Stat.COVER_OPEN2)) > 0)
            {
                return PaperStatus.CoverOpen;
            }

            if ((stat & 0x40) > 0)
            {
                return PaperStatus.PaperJam;
            }

            if (paper.AreBitsSet(0x1))
            {
                return PaperStatus.NoPaper;
            }

            if (paper.AreBitsSet(0x40) || paper.AreBitsSet(0x4))
            {
                return PaperStatus.NearEnd;
            }

            return PaperStatus.Ok;
        }
        
        return LastPaperStatus;
    }
    
    /// <summary>
    /// Bit flags of the CePrnGetStsUsb status word; ParsePaperStatus names only the two cover-open
    /// flags and reads the other bits through literal masks.
    /// </summary>
    private enum Stat : uint
    {
        UNRECOVERABLE_ERROR = 0xFF000000,
        FLASH_ERROR = 0x40000000,
        EEPROM_ERROR = 0x8000000,
        RAM_ERROR = 0x4000000,
        CUTTER_ERROR = 0x1000000,
        RECOVER_ERROR = 0x00FF0000,
        PAPER_JAM = 0x400000,
        ACKNOLEDGE_ERR = 0x80200000,
        POWER_SUPPLY_ERR = 0x80080000,
        RS232_ERR = 0x80020000,
        HEAD_TEMP_ERR = 0x10000,
        FF_KEY_PRESSED = 0x4000,
        LF_KEY_PRESSED = 0x2000,
        DRAG_PAPER_ON = 0x80000800,
        COVER_OPEN1 = 0x200,
        COVER_OPEN2 = 0x100,
        UNKNOWN_00000080 = 0x80,
        VIRTUAL_PAPER_END = 0x40,
        TICKET_IN_OUTPUT = 0x20,
        NEAR_PAPER_END = 4,
        PAPER_NOT_PRESENT = 0x1,
        NORMAL_STATUS = 0x0
    }
}
