/*
 * Emulates a payment terminal whose outcome is chosen by the amount or receipt number passed in,
 * so callers can exercise success, failure and slow paths without hardware. Pay, Refund and
 * Reversal check fixed values first: some return a failed result at once, the value 3 waits
 * Options.OperationDelaySec seconds, and any other value succeeds with a response from
 * CreatePaymentResponse. That builder increments the shared _receiptNr counter and attaches a
 * canned customer receipt, EndOfDay attaches a canned day-closing report, and Abort and CheckInt
 * report success.
 */
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Printing;
using NLog;
using PubSub;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.PaymentTerminals.Emulator
{
	public class PaymentTerminalEmulator : PaymentTerminal<Options>
	{
		private readonly Logger _logger = LogManager.GetCurrentClassLogger();
		private const int TimeoutNumber = 1;
		/// <summary>
		/// Amount or receipt number that makes an operation wait the configured delay before
		/// succeeding.
		/// </summary>
		private const int DelayNumber = 3;
		/// <summary>
		/// Shared by every successful payment, reversal and refund; it starts at 0, so the first
		/// response carries ReceiptNr 1.
		/// </summary>
		private int _receiptNr;

		public override string ManufacturerName => "Emulator";
		public override string ModelName => "PaymentTerminal";

		public PaymentTerminalEmulator(IPublisher publisher)
			: base(publisher)
		{
		}

		protected override Task<DeviceOperationResult> CheckInt()
		{
			return Task.FromResult(new DeviceOperationResult(true));
		}

		public override async Task<DeviceOperationResult> Release()
		{
			// An already-off device returns success without reaching base.Release, so releasing
			// twice is answered here.
			if (State == DeviceState.Off)
			{
				return new DeviceOperationResult(true, "Already finalized.");
			}

			return await base.Release();
		}

		public override async Task<DeviceOperationResult<PaymentResponse>> Pay(decimal amount, long? lastReceiptNumber, CancellationToken cancellationToken)
		{
			_logger.Trace($"Pay: {amount}, last receipt number: {lastReceiptNumber}.");
			// Checked in order: 51, 1 and 2 fail with distinct messages, 3 delays then succeeds.
			// Decimal equality means 51.00m also matches 51.
			if (amount == 51)
			{
				return new(false, "Operation error: 51");
			}
			else if (amount == 1)
			{
				return new(false, "Operation error: Timeout Or Abort");
			}
			else if (amount == 2)
			{
				return new(false, "Device initialization error");
			}
			else if (amount == DelayNumber)
			{
				// With the default options this waits 10 seconds; cancelling the token makes
				// Task.Delay throw a TaskCanceledException instead of returning a failed result.
				await Task.Delay(TimeSpan.FromSeconds(Options.OperationDelaySec), cancellationToken);
			}

			return new(CreatePaymentResponse(amount), true);
		}

		public override async Task<DeviceOperationResult<PaymentResponse>> Reversal(int receiptNumber, long? lastReceiptNumber, CancellationToken cancellationToken)
		{
			_logger.Trace($"Reversal receipt number {receiptNumber}, last receipt number: {lastReceiptNumber}.");
			// Only receipt 1 fails here; 2 and 51 succeed, and the response always reports an
			// amount of 5.55 whatever receipt is reversed.
			if (receiptNumber == 1)
			{
				return new(false, "Operation error: Timeout Or Abort");
			}
			else if (receiptNumber == DelayNumber)
			{
				await Task.Delay(TimeSpan.FromSeconds(Options.OperationDelaySec), cancellationToken);
			}

			return new(CreatePaymentResponse(5.55m), true);
		}

		public override async Task<DeviceOperationResult<PaymentResponse>> Refund(decimal amount, long? lastReceiptNumber, CancellationToken cancellationToken)
		{
			_logger.Trace($"Refund amount {amount}, last receipt number: {lastReceiptNumber}.");
			// Refund has just the one failure value; 2 and 51 succeed.
			if (amount == 1)
			{
				return new(false, "Operation error: Timeout Or Abort");
			}
			else if (amount == DelayNumber)
			{
				await Task.Delay(TimeSpan.FromSeconds(Options.OperationDelaySec), cancellationToken);
			}

			return new(CreatePaymentResponse(amount), true);
		}

		public override Task<DeviceOperationResult<PaymentTerminalResponse>> EndOfDay(long? lastReceiptNumber, CancellationToken cancellationToken)
		{
			_logger.Trace($"EndOfDay, last receipt number: {lastReceiptNumber}.");
			return Task.FromResult(new DeviceOperationResult<PaymentTerminalResponse>(new PaymentTerminalResponse
			{
				IsSuccessful = true,
				PrintDocuments = GetEndOfDayDocuments(),

			}, true));
		}

		public override Task<DeviceOperationResult<PaymentTerminalResponse>> Abort()
		{
			_logger.Trace("Abort.");
			return Task.FromResult(new DeviceOperationResult<PaymentTerminalResponse>(new PaymentTerminalResponse
			{
				IsSuccessful = true,
			}, true));
		}

		/// <summary>
		/// The counter is bumped before the response is built, so ReceiptNr counts the responses
		/// this instance has produced. Apart from Amount, ReceiptNr, the receipt's date and time,
		/// and an expiry two months from now, every field is a fixed sample value.
		/// </summary>
		private PaymentResponse CreatePaymentResponse(decimal amount)
		{
			_receiptNr++;

			return new PaymentResponse
			{
				PrintDocuments = GetDocuments(),
				AdditionalTextForCreditCards = "Zahlung erfolgt",
				PaymentType = "PinPayment",
				CardType = "0",
				Amount = amount,

				ExpirationDate = System.DateTime.Now.AddMonths(2),
				SequenceNumber = 1,
				ContractNumberForCreditCards = "9500100667     ",
				OriginalTraceNr = null,
				TerminalId = 56094997,
				CardTypeId = null,
				TraceNr = 21,
				TurnOverNumber = 7,
				PanEfId = "6725904411000026478",
				ReceiptNr = _receiptNr,
				CardTypeName = null
			};
		}

		private PrintDocument[] GetDocuments()
		{
			// Only the date and time lines change between calls; the printed amount, receipt and
			// trace numbers are fixed text and do not follow Amount or _receiptNr.
			return
			[
				new PrintDocument(
					CreateLine("* *  Kundenbeleg  * *"),
					CreateLine("Datum:                        " + System.DateTime.Now.ToShortDateString()),
					CreateLine("Uhrzeit:                    " + System.DateTime.Now.ToString("HH:mm:ss") + " Uhr"),
					CreateLine("Beleg-Nr.                           0007"),
					CreateLine("Trace-Nr.                         000021"),

					CreateLine("Kartenzahlung"),
					CreateLine("girocard"),
					CreateLine("Nr.             ###############6478 0001"),
					CreateLine("gültig bis                         12/24"),

					CreateLine("VU-Nr.                        9500100667"),
					CreateLine("Terminal-ID                     56094997"),

					CreateLine("Pos-Info                       00 055 00"),
					CreateLine("AS-Zeit 02.09.                 17:10 Uhr"),
					CreateLine("Betrag EUR                        150,00"),
					CreateLine("Zahlung erfolgt"))
			];
		}

		private PrintDocument[] GetEndOfDayDocuments()
		{
			return
			[
				new PrintDocument(
					CreateLine("Next Terminal"),
					CreateLine("Datum:                        " + System.DateTime.Now.ToShortDateString()),
					CreateLine("Uhrzeit:                    " + System.DateTime.Now.ToString("HH:mm:ss") + " Uhr"),
					CreateLine("Trace-Nr.                         000052"),
					CreateLine("Kassenschnitt"),

					CreateLine("Terminal-ID                     56094997"),
					CreateLine("Beleg-Nr.                    0010 - 0010"),
					CreateLine("Währung                              EUR"),
					CreateLine("Karte    Anzahl                      EUR"),
					CreateLine("girocard    0                      0,00 "),
					CreateLine("EuroELV     1                      1,00 "),
					CreateLine("----------------------------------------"),
					CreateLine("Gesamt      1                      1,00"))
			];
		}

		/// <summary>
		/// Wraps plain text in a print line holding one text element.
		/// </summary>
		private PrintLine CreateLine(string text)
		{
			return new PrintLine(new PrintText(text));
		}
	}
}
