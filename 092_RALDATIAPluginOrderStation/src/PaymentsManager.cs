/*
 * Runs payment-terminal commands (pay, reversal, refund, end of day) and receipt printing, and
 * lets only one command run at a time. Each public command goes through CancellableAction. It
 * takes a single slot held in _paymentCancellationTokenSource and links the caller's token with a
 * five-minute timeout that PaymentAbort can also cancel. Before a terminal command, the last
 * receipt number is fetched once from the platform client using the terminal's TerminalId, then
 * passed to the terminal and updated from each response. The print lines of the latest pay,
 * reversal or refund are kept so Print can render the buyer part as a PNG, while end of day parses
 * a terminal ID from its report and uploads the report text.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Plugin.OrderStation.Extensions;
using RALDATIA.Plugin.OrderStation.Interfaces;
using GalraNo.OrderManagement.Abstractions.Models;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Plugin.OrderStation
{
    public partial class PaymentsManager : IPaymentsManager
    {
        private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Source for the command currently running. Non-null and not cancelled means the single
        /// command slot is taken, and CancellableAction clears it when that command ends.
        /// </summary>
        private CancellationTokenSource _paymentCancellationTokenSource;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly IDeviceManager _deviceManager;
        private readonly RALDATIA.Agent.Shared.Interfaces.IDeviceInfoProvider _deviceInfoProvider;
        private readonly IGalraNoOrderStationClient _galraNoClient;
        /// <summary>
        /// Print lines of the latest pay, reversal or refund response, used by Print; null or empty
        /// means there is nothing to print.
        /// </summary>
        private string[] _lastReceipt;
        /// <summary>
        /// Receipt number passed to every terminal command. It is null when the platform reported
        /// zero or less, or when no number has been loaded since the devices were last loaded.
        /// </summary>
        private long? _lastReceiptNumber;
        /// <summary>
        /// Set once the platform lookup succeeds so later commands skip it; OnDevicesLoaded clears
        /// it to force a new lookup.
        /// </summary>
        private bool _lastReceiptLoaded;
        /// <summary>
        /// The leading greedy .* makes the match start at the last "T-ID" in a line, and the group
        /// takes the rest after any spaces, so "T-ID 123" yields "123".
        /// </summary>
        private const string TerminalIdPattern1 = ".*T-ID *(?<TerminalId>.*)";
        /// <summary>
        /// Same shape as the first pattern for lines labelled "Terminal-ID"; GetTerminalId tries it
        /// on a line only when the first pattern gives nothing there.
        /// </summary>
        private const string TerminalIdPattern2 = ".*Terminal-ID *(?<TerminalId>.*)";

        public PaymentsManager(IAppSettingsProvider appSettingsProvider, IDeviceManager deviceManager,
            IGalraNoOrderStationClient galraNoClient, RALDATIA.Agent.Shared.Interfaces.IDeviceInfoProvider deviceInfoProvider)
        {
            _appSettingsProvider = appSettingsProvider;
            _deviceManager = deviceManager;
            _galraNoClient = galraNoClient;
            _deviceInfoProvider = deviceInfoProvider;
            // Each devices-loaded event resets the cached receipt number, so the next terminal
            // command fetches it again from the platform.
            _deviceManager.DevicesLoadedEvent += OnDevicesLoaded;
        }

        /// <summary>
        /// Gets the payment terminal report and sends it to the platform.
        /// </summary>
        public async Task<DeviceOperationResult<PaymentTerminalResponse>> EndOfDay(string terminalInstanceName, CancellationToken cancellationToken)
        {
            return await CancellableAction(cancellationToken, async (c) =>
            {
                IPaymentTerminal device = _deviceManager.GetPaymentTerminal(terminalInstanceName);

                // Throws ArgumentException when the terminal has no TerminalId or the platform
                // lookup fails; CancellableAction does not catch it, so it reaches the caller.
                await LoadLastReceiptIfNecessary(device, cancellationToken);

                DeviceOperationResult<PaymentTerminalResponse> response = await device.EndOfDay(_lastReceiptNumber, c);
                // Only a successful end of day is parsed and uploaded; an unsuccessful result is
                // returned unchanged.
                if (response.IsSuccessful)
                {
                    string[] responseText = response.Data.GetPrintDocumentsTextLines();

                    if (responseText == null || !responseText.Any())
                    {
                        // Missing report lines end the command with an exception rather than an
                        // unsuccessful result, because CancellableAction converts only
                        // TaskCanceledException.
                        throw new DeviceOperationException(new DeviceOperationResult(ErrorConstants.PaymentTerminal.UnableToParseEodPrintDocumentText));
                    }

                    string terminalId = GetTerminalId(responseText);
                    // GetTerminalId returns "Not found" rather than null or empty when no line
                    // matches, so that value is rejected here as well as an empty captured group.
                    if (string.IsNullOrEmpty(terminalId) || terminalId == "Not found")
                    {
                        throw new DeviceOperationException(new DeviceOperationResult(ErrorConstants.PaymentTerminal.UnableToParseTerminalIdFromPrintDocumentText));
                    }

                    // The uploaded report is the terminal's print lines joined with the platform
                    // newline.
                    string reportText = string.Join(Environment.NewLine, responseText);
                    // A Guid.Empty location is sent to the platform as null rather than as the
                    // empty GUID.
                    Guid locationId = _deviceInfoProvider.TryGetDeviceVariableValueAsGuid("device_location_ID");
                    await _galraNoClient.CreateReport(GetTerminalId(responseText), locationId != Guid.Empty ? locationId : null, reportText, c);
                }

                return response;
            });
        }

        /// <summary>
        /// Kills the payment terminal task.
        /// </summary>
        /// <returns><c>True</c> if successful, <c>False</c> otherwise.</returns>
        public bool PaymentAbort()
        {
            // Only an active, not yet cancelled command can be aborted. The method returns false
            // when nothing runs or the source was already cancelled, for example by its
            // five-minute timeout.
            if (_paymentCancellationTokenSource != null && !_paymentCancellationTokenSource.IsCancellationRequested)
            {                
                // Cancelling flows through the linked token into the running command; clearing the
                // field frees the slot at once, before that command finishes.
                _paymentCancellationTokenSource.Cancel();
                _paymentCancellationTokenSource.Dispose();
                _paymentCancellationTokenSource = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Processes the payment.
        /// </summary>
        /// <param name="amount">Amount to be paid.</param>
        public async Task<DeviceOperationResult<PaymentResponse>> Pay(string terminalInstanceName, string printerInstanceName, decimal amount, CancellationToken cancellationToken)
        {
            return await CancellableAction(cancellationToken, async (c) =>
            {
                IPaymentTerminal paymentTerminal = _deviceManager.GetPaymentTerminal(terminalInstanceName);

                await LoadLastReceiptIfNecessary(paymentTerminal, cancellationToken);

                var response = await paymentTerminal.Pay(amount, _lastReceiptNumber, c);

                // Data is handled even when the payment failed. Any returned print lines replace
                // the stored receipt, and any receipt number updates the cache and the platform.
                if (response.Data != null)
                {
                    string[] receipt = response.Data.GetPrintDocumentsTextLines();

                    SetLastReceipt(receipt);
                    await SetLastReceiptNumber(paymentTerminal, response.Data.ReceiptNr, cancellationToken);
                }

                return response;
            });
        }

        /// <summary>
        /// Cancels an existing payment.
        /// </summary>
        /// <param name="receiptNumber">Number of the receipt to be cancelled.</param>
        /// <returns>Task containing the operation result, when executed.</returns>
        public async Task<DeviceOperationResult<PaymentResponse>> Reversal(string terminalInstanceName, string printerInstanceName, int receiptNumber, CancellationToken cancellationToken)
        {
            return await CancellableAction(cancellationToken, async (c) =>
            {
                IPaymentTerminal paymentTerminal = _deviceManager.GetPaymentTerminal(terminalInstanceName);

                await LoadLastReceiptIfNecessary(paymentTerminal, cancellationToken);

                // The receipt to reverse and the cached last receipt number are passed to the
                // terminal as separate arguments.
                var response = await paymentTerminal.Reversal(receiptNumber, _lastReceiptNumber, c);

                // Same receipt bookkeeping as Pay: returned lines replace the stored receipt and a
                // returned number is cached and pushed to the platform.
                if (response.Data != null)
                {
                    string[] receipt = response.Data.GetPrintDocumentsTextLines();

                    SetLastReceipt(receipt);
                    await SetLastReceiptNumber(paymentTerminal, response.Data.ReceiptNr, cancellationToken);
                }

                return response;
            });
        }

        /// <summary>
        /// Processes the refund.
        /// </summary>
        /// <param name="amount">Amount to be refunded.</param>
        /// <returns>Task containing the operation result, when executed.</returns>
        public async Task<DeviceOperationResult<PaymentResponse>> Refund(string terminalInstanceName, string printerInstanceName, decimal amount, CancellationToken cancellationToken)
        {
            return await CancellableAction(cancellationToken, async (c) =>
            {
                IPaymentTerminal paymentTerminal =_deviceManager.GetPaymentTerminal(terminalInstanceName);

                await LoadLastReceiptIfNecessary(paymentTerminal, cancellationToken);

                var response = await paymentTerminal.Refund(amount, _lastReceiptNumber, c);

                // Same receipt bookkeeping as Pay, applied whenever the terminal returned data.
                if (response.Data != null)
                {
                    string[] receipt = response.Data.GetPrintDocumentsTextLines();

                    SetLastReceipt(receipt);
                    await SetLastReceiptNumber(paymentTerminal, response.Data.ReceiptNr, cancellationToken);
                }

                return response;
            });
        }

        /// <summary>
        /// Prints buyer copy of last receipt.
        /// </summary>
        public async Task<DeviceOperationResult> Print(string printerInstanceName, CancellationToken cancellationToken)
        {
            // Checked before taking the command slot, so a missing receipt returns an error
            // without blocking other commands.
            if (_lastReceipt == null || _lastReceipt.Length == 0)
            {
                return new DeviceOperationResult(false, Localization.CommandPrint_Error_NoReceipt);
            }

            // Runs in the same slot as terminal commands, so printing is refused with
            // Command_Error_CommandInProgress while a payment runs.
            return await CancellableAction(cancellationToken, async (_) =>
            {
                IPrinter printer = _deviceManager.GetPrinter(printerInstanceName);

                // The buyer part of the stored receipt is rendered as a PNG image and sent to the
                // printer as an image.
                var printResult= await printer.PrintImage(CreateReceiptImage(GetBuyerReceipt(_lastReceipt)));

                return new DeviceOperationResult<bool>(printResult.IsSuccessful, printResult.Message);
            });
        }

        /// <summary>
        /// Sets the last receipt data.
        /// </summary>
        private void SetLastReceipt(string[] lastReceipt)
        {
            _lastReceipt = lastReceipt;
        }

        /// <summary>
        /// Creates a linked cancellation token source for a payment terminal command.
        /// </summary>
        private CancellationTokenSource CreateLinkedCancellationToken(CancellationToken cancellationToken)
        {
            // Returning null tells the caller that a command is already running; a source that was
            // already cancelled counts as free and is replaced.
            if (_paymentCancellationTokenSource != null && !_paymentCancellationTokenSource.IsCancellationRequested)
            {
                return null;
            }

            _paymentCancellationTokenSource = new CancellationTokenSource(TimeSpan.FromMinutes(5));;

            // The linked token is cancelled by whichever comes first: the caller's token,
            // PaymentAbort, or the five-minute timeout.
            var linkedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, _paymentCancellationTokenSource.Token);

            return linkedCancellationTokenSource;
        }

        /// <summary>
        /// Prepares cancellation token, does action and disposes cancellation token.
        /// </summary>
        /// <typeparam name="T">Type of expected data.</typeparam>
        private async Task<DeviceOperationResult<T>> CancellableAction<T>(CancellationToken cancellationToken, Func<CancellationToken, Task<DeviceOperationResult<T>>> action)
        {
            bool slotTaken = false;
            try
            {
                // When the slot is busy the using block gets null, which it tolerates, and
                // slotTaken stays false so the running command's source is not cleared.
                using (var linkedCancellationTokenSource = CreateLinkedCancellationToken(cancellationToken))
                {
                    if (linkedCancellationTokenSource == null)
                    {
                        return new DeviceOperationResult<T>(false, Localization.Command_Error_CommandInProgress);
                    }
                    slotTaken = true;
                    // Awaiting inside the using block keeps the linked source alive until the
                    // action completes.
                    return await action(linkedCancellationTokenSource.Token);
                }
            }
            catch (TaskCanceledException)
            {
                // Only TaskCanceledException becomes a Command_Canceled result. Other exceptions,
                // including device and argument errors, reach the caller after the finally block
                // frees the slot.
                return new DeviceOperationResult<T>(false, Localization.Command_Canceled);
            }
            finally
            {
                // Clearing the field frees the slot taken by this call for the next command on every
                // exit path, including errors and cancellations.
                if (slotTaken)
                {
                    _paymentCancellationTokenSource = null;
                }
            }
        }

        /// <summary>
        /// Gets the terminal identifier from the payment terminal answer.
        /// </summary>
        /// <param name="text">Text returned from the payment terminal.</param>
        /// <returns>Terminal ID if it is found in the text, "Not found" otherwise.</returns>
        private string GetTerminalId(string[] text)
        {
            // Lines are scanned in order and the first non-empty capture wins; within one line the
            // first pattern is tried before the second. For lines {"Date", "Terminal-ID 42"} the
            // result is "42".
            foreach (string paymentTerminalLine in text)
            {
                // try pattern 1
                string found = FindTerminalId(GeneratedTerminalIdPattern1(), paymentTerminalLine);
                if (!string.IsNullOrEmpty(found))
                {
                    return found;
                }

                // try pattern 2
                found = FindTerminalId(GeneratedTerminalIdPattern2(), paymentTerminalLine);
                if (!string.IsNullOrEmpty(found))
                {
                    return found;
                }
            }

            return "Not found";
        }

        [GeneratedRegex(TerminalIdPattern1, RegexOptions.Singleline)]
        private static partial Regex GeneratedTerminalIdPattern1();

        [GeneratedRegex(TerminalIdPattern2, RegexOptions.Singleline)]
        private static partial Regex GeneratedTerminalIdPattern2();

        /// <summary>
        /// Finds the terminal  id with the specified regex.
        /// </summary>
        /// <param name="regex">Regex to use when searching for a match.</param>
        /// <param name="line">Line of text that may contain the terminal id.</param>
        /// <returns>Terminal ID if found, null otherwise.</returns>
        private string FindTerminalId(Regex regex, string line)
        {
            // A line with the label but nothing after it matches with an empty group, which
            // GetTerminalId treats like no match.
            Match match = regex.Match(line);
            if (match.Success)
            {
                return match.Groups["TerminalId"].Value;
            }

            return null;
        }

        /// <summary>
        /// Creates a receipt image.
        /// </summary>
        /// <param name="textLines">Lines of text represented in the image.</param>
        /// <returns>Image of the receipt in PNG format.</returns>
        private byte[] CreateReceiptImage(string[] textLines)
        {
            // Bitmap size comes from the longest line and the line count: 30 pixels per character
            // wide and 50 per line tall plus 10. So 20 lines of at most 40 characters give 1200 by
            // 1010. An empty array would make Max throw, which Print rules out.
            var lineMaxLength = textLines.Max(x => x.Length);
            var lineHeight = 50;
            var letterWidth = 30;

            Bitmap labelsImage = new Bitmap((lineMaxLength * letterWidth), (textLines.Length * lineHeight) + 10);
            byte[] result;

            // Only the font size is configurable; the 50-pixel line spacing and the 30-pixel width
            // per character stay fixed.
            var receiptFontSize = _appSettingsProvider.GetPrintReceiptFontSize();

            using (var graph = Graphics.FromImage(labelsImage))
            using (var font = new Font(FontFamily.GenericMonospace, receiptFontSize))
            using (var brush = new SolidBrush(Color.Black))
            {
                for (int i = 0; i < textLines.Length; i++)
                {
                    // Each line is drawn at the left edge, 50 pixels below the previous one, in
                    // black on the bitmap's default background.
                    graph.DrawString(textLines[i], font, brush, 0, i * lineHeight);
                }

                using (MemoryStream stream = new MemoryStream())
                {
                    labelsImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    stream.Position = 0;
                    result = stream.ToArray();
                }
            }

            return result;
        }

        private string[] GetBuyerReceipt(string[] receipt)
        {
            var firstLine = _appSettingsProvider.GetBuyerReceiptFirstLine();
            var firstLineIndex = 0;
            for (var i = 0; i < receipt.Length; i++)
            {
                if(!string.IsNullOrEmpty(receipt[i]) && receipt[i].Contains(firstLine))
                {
                    firstLineIndex = i;
                    break;
                }
            }

            return firstLineIndex > 0 && firstLineIndex < receipt.Length ? receipt.Skip(firstLineIndex).ToArray() : receipt;
        }

        private async Task LoadLastReceiptIfNecessary(IPaymentTerminal terminal, CancellationToken cancellationToken)
        {
            if (!_lastReceiptLoaded)
            {
                // The TerminalId keys both the platform lookup and later updates, so every
                // terminal command fails with ArgumentException until the periphery defines one.
                if (string.IsNullOrEmpty(terminal.TerminalId))
                {
                    var message = "Terminal Id is required and not defined in the PaymentTerminal periphery.";
                    _logger.Error(message);
                    
                    throw new ArgumentException(message);
                }

                try
                {
                    var lastReceiptNumberDto = await _galraNoClient.GetLastReceiptNumber(terminal.TerminalId, cancellationToken);
                    // Zero or a negative value means the platform has no receipt yet and is stored
                    // as null, so 0 becomes null and 57 stays 57. The flag is set only after
                    // success, so a failed lookup is retried by the next command.
                    _lastReceiptNumber = lastReceiptNumberDto.LastReceiptNumber <= 0 ? null : lastReceiptNumberDto.LastReceiptNumber;
                    _lastReceiptLoaded = true;
                }
                catch (Flurl.Http.FlurlHttpException ex)
                {
                    // HTTP failures from the platform client are logged and rethrown as
                    // ArgumentException, so the command fails before the terminal is contacted.
                    var message = $"PaymentTerminal '{terminal.TerminalId}' not found on the Platform. Message: {ex.Message}";
                    _logger.Error(message);
                    throw new ArgumentException(message);
                }
            }
        }

        private async Task SetLastReceiptNumber(IPaymentTerminal terminal, long? lastReceiptNumber, CancellationToken cancellationToken)
        {
            // A response without a receipt number leaves both the cache and the platform value
            // unchanged.
            if(lastReceiptNumber == null)
            {
                return;
            }

            _lastReceiptNumber = lastReceiptNumber;
            // The cache is updated first, so if the platform update throws, the cache still holds
            // the new number and the exception reaches the caller.
            await _galraNoClient.UpdateLastReceiptNumber(terminal.TerminalId, _lastReceiptNumber.Value, cancellationToken);
        }

        private void OnDevicesLoaded(object sender, EventArgs e)
        {
            // Forgetting the number and the loaded flag makes the next terminal command repeat the
            // platform lookup.
            _lastReceiptNumber = null;
            _lastReceiptLoaded = false;
        }
    }
}
