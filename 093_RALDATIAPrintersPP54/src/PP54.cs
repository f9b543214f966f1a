/*
 * Drives a PP54 ticket printer through CybeNixWrapper. Initialization opens a USB or Ethernet
 * link, can reset the device, then uploads a layout, ticket logos and fonts read from disk, in
 * that order. Status checks read the device state and map it to a result or a PaperStatus.
 * Printing clears the device buffer, sends one separator-delimited UTF-8 string, then prints and
 * ejects the ticket.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;

namespace RALDATIA.Printers.PP54
{
    public class PP54 : Printer<Options>
    {
        private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly CybeNixWrapper _printer = new CybeNixWrapper();

        public override string ModelName { get; } = "PP54";
        public override string ManufacturerName => "Custom";

        private const uint DefaultIpPort = 9100;

        protected override async Task<DeviceOperationResult> InitializeImplementation()
        {
            var baseInitializeImplementationResult = await base.InitializeImplementation();
            // This sits before the try, so a failed base result is thrown out of this method
            // instead of being returned.
            DeviceOperationException.ThrowIfNotSuccessful(baseInitializeImplementationResult);

            try
            {
                // USB wins when both a USB port and an IP address are set; 500 is passed as the
                // search events delay for either link.
                if (!string.IsNullOrEmpty(Options.UsbPortCompleteName))
                {
                    DeviceOperationException.ThrowIfNotSuccessful(
                        _printer.InitUsb(Options.UsbPortCompleteName, 500));
                }
                else if (!string.IsNullOrEmpty(Options.IpAddress))
                {
                    DeviceOperationException.ThrowIfNotSuccessful(
                        _printer.InitEthernet(Options.IpAddress, Options.IpPort != 0 ? Options.IpPort : DefaultIpPort, 500));
                }
                else
                {
                    // With neither target set, this fails without opening any connection.
                    return new DeviceOperationResult(false, "Usb port or IP address is not defined");
                }

                if (Options.ResetAtStart)
                {
                    _logger.Trace("Resetting printer and waiting 20 sec");
                    DeviceOperationException.ThrowIfNotSuccessful(_printer.ResetDevice());
                }

                // Uploads stop at the first failure: ThrowIfNotSuccessful or ReadFile throws, and
                // the catch below returns that message and FailReason.
                if (!string.IsNullOrEmpty(Options.LayoutFilePath))
                {
                    var layoutBytes = ReadFile(Options.LayoutFilePath);
                    DeviceOperationException.ThrowIfNotSuccessful(_printer.SaveLayout(layoutBytes));
                }

                foreach (var logoFile in Options.TicketLogos)
                {
                    var logoBytes = ReadFile(logoFile.FilePath);
                    DeviceOperationException.ThrowIfNotSuccessful(_printer.SaveTicketLogoFile(logoFile.ObjectNumber, logoBytes));
                }

                foreach (var logoFile in Options.Fonts)
                {
                    var logoBytes = ReadFile(logoFile.FilePath);
                    DeviceOperationException.ThrowIfNotSuccessful(_printer.SaveFontFile(logoFile.ObjectNumber, logoBytes));
                }
            }
            catch (DeviceOperationException ex)
            {
                // Only DeviceOperationException is handled here; other exceptions, such as read
                // errors from File.ReadAllBytes, leave the method.
                return new DeviceOperationResult(false, ex.Message, null, ex.FailReason);
            }

            // On full success the base result is returned unchanged.
            return baseInitializeImplementationResult;
        }

        private byte[] ReadFile(string filePath)
        {
            // A missing file is raised as DeviceOperationException so that the caller's catch
            // turns it into a failed result.
            if (!File.Exists(filePath))
            {
                throw new DeviceOperationException(new DeviceOperationResult(false, $"File '{filePath}' not found"));
            }
            return File.ReadAllBytes(filePath);
        }

        protected override Task<DeviceOperationResult> CheckInt()
        {
            var deviceOperationResult = _printer.GetPrinterStatus();

            if (deviceOperationResult.IsSuccessful)
            {
                var status = deviceOperationResult.Data;
                // There is an alarm if byte 8 has any bit set under mask 248 (bits 3 to 7), or if
                // byte 9, 10 or 11 is nonzero. For example, byte 8 = 0x04 masks to 0 and gives no
                // alarm, while 0x08 triggers one.
                bool alarmStatus = (status[8] & 248) > 0 || status[9] > 0 || status[10] > 0 || status[11] > 0;

                if (alarmStatus)
                {
                    return Task.FromResult(new DeviceOperationResult(false, "Alarm in progress"));
                }
            }

            // A failed status read passes through with the wrapper's message; a read with no alarm
            // yields success.
            return Task.FromResult(new DeviceOperationResult(deviceOperationResult.IsSuccessful,
                deviceOperationResult.Message));
        }

        protected override Task<PaperStatus> GetPaperStatusInt()
        {
            var paperStatus = _printer.GetPrinterStatusClass();
            if (!paperStatus.IsSuccessful)
            {
                return Task.FromResult(PaperStatus.Error);
            }
            
            // The checks are ordered so that any jam outranks missing paper, which outranks near
            // end; a jammed printer that also reports no paper returns PaperJam.
            if (paperStatus.Data.PAPER_JAM_FEEDER ||
                paperStatus.Data.PAPER_JAM_FEED_1 ||
                paperStatus.Data.PAPER_JAM_FEED_2 ||
                paperStatus.Data.PAPER_JAM_OTB_2 ||
                paperStatus.Data.PAPER_JAM_PARK_1 ||
                paperStatus.Data.PAPER_JAM_PARK_2)
            {
                return Task.FromResult(PaperStatus.PaperJam);
            }
            
            if (paperStatus.Data.PAPER_NOT_PRES)
            {
                return Task.FromResult(PaperStatus.NoPaper);
            }
            
            if (paperStatus.Data.NEAR_PAPER_END || paperStatus.Data.NEAR_PAPER_END_FEED)
            {
                return Task.FromResult(PaperStatus.LowPaper);
            }

            return Task.FromResult(PaperStatus.Ok);
        }

        protected override Task<DeviceOperationResult> PrintTextInt(TextData[] data)
        {
            // Each of the first three steps throws on failure and skips the rest; only the eject
            // result is returned.
            DeviceOperationException.ThrowIfNotSuccessful(_printer.ClearPrintDataBuffer());
            // The whole string is encoded as UTF-8, so printable and barcode values go out as
            // their UTF-8 bytes, while other types already arrive as hex text.
            var encodedString = Encoding.UTF8.GetBytes(PreparePrintData("0101", data));
            DeviceOperationException.ThrowIfNotSuccessful(_printer.SendPrintData(encodedString));
            DeviceOperationException.ThrowIfNotSuccessful(_printer.PrintTicket(true));
            return Task.FromResult(_printer.EjectTicket());
        }

        private string PreparePrintData(string layout, TextData[] strings)
        {
            var sb = new StringBuilder();
            sb.Append(layout);
            sb.Append(CybeNixWrapper.PrintDataSeparator);
            for (var i = 0; i < strings.Length; i++)
            {
                // Each field is its 1-based index in two digits, then its value, then the
                // separator. With layout 0101, a PrintableString "ABC" and another type "Hi", the
                // result is 0101#01ABC#024869#.
                sb.Append((i + 1).ToString("D2"));
                sb.Append(strings[i].Type.In(TextDataType.PrintableString, TextDataType.BarCode)
                    ? strings[i].Value
                    : ConvertToUtf8Bytes(strings[i].Value));
                sb.Append(CybeNixWrapper.PrintDataSeparator);
            }
            return sb.ToString();
        }

        private string ConvertToUtf8Bytes(string str)
        {
            var ww = Encoding.UTF8.GetBytes(str);
            var sb = new StringBuilder();
            foreach (var b in ww)
            {
                // Each byte becomes two uppercase hex digits; for example, "é" is bytes C3 A9 and
                // returns "C3A9".
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
