/*
 * Drives a ZVT card terminal through CardTerminalLibrary's ZvtCommandEnvironment and converts its
 * results into the shared device result types. InitializeImplementation builds an XML
 * configuration from Options for a serial or network link, creates the environment and runs an
 * initialisation command; every later command is built from that environment. Pay, Refund,
 * Reversal and EndOfDay execute their command inside _readLock.Lock, while Abort does not take the
 * lock, so a running command does not hold it back. Each command runs through TerminalCall, which
 * turns a connection timeout into a failed result. ProcessPaymentResponse or
 * ProcessCommandResponse then maps the library result, including receipts, into PaymentResponse or
 * PaymentTerminalResponse.
 */
using CardTerminalLibrary.Core.Commands;
using CardTerminalLibrary.Core.Commands.Data;
using CardTerminalLibrary.Core.Log;
using CardTerminalLibrary.Core.PrintSupport;
using CardTerminalLibrary.Core.Protocols.ZVT.ApplicationLayer;
using CardTerminalLibrary.Core.Protocols.ZVT.ApplicationLayer.APDU;
using CardTerminalLibrary.Core.Protocols.ZVT.ApplicationLayer.Commands;
using CardTerminalLibrary.Core.Protocols.ZVT.ApplicationLayer.Parameters;
using CardTerminalLibrary.Core.Protocols.ZVT.ApplicationLayer.Parameters.TLV;
using CardTerminalLibrary.Core.Protocols.ZVT.TransportLayer;
using RALDATIA.Common;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Printing;
using NLog;
using PubSub;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace RALDATIA.PaymentTerminal.ZVT;

public class Zvt : RALDATIA.Devices.Common.Devices.PaymentTerminal<Options>
{
    /// <summary>
    /// Null until InitializeImplementation assigns it; the command methods dereference it with the
    /// null-forgiving operator, so they require a completed initialisation and throw
    /// NullReferenceException otherwise.
    /// </summary>
    private ZvtCommandEnvironment? _zvtEnvironment;
    private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Shared by Pay, Refund, Reversal and EndOfDay, which run their terminal call through its Lock
    /// helper; Abort and initialisation run outside it.
    /// </summary>
    private readonly SemaphoreSlim _readLock = AsyncLock.CreateLockObject();

    public Zvt(IPublisher publisher) : base(publisher)
    {
    }

    public override string ManufacturerName => "Generic";

    public override string ModelName => "ZVT";

    protected override async Task<DeviceOperationResult> InitializeImplementation()
    {
        // Logger
        NLogLogger logger = new NLogLogger(null, CardTerminalLibrary.Core.Log.LogLevel.Trace, nameof(Zvt));
        // Replaces the library's global LogManager, so all library logging in this process goes
        // through NLogLogger at Trace level, not just this instance's.
        CardTerminalLibrary.Core.Log.LogManager.Global = new CardTerminalLibrary.Core.Log.LogManager(true, logger);

        // Config
        XElement? connectionInfo;

        // Any TransportType other than Serial falls into the network branch.
        if (Options.TransportType == TransportType.Serial)
        {
            List<XElement>? transportSettings = new()
            {
                new XElement("Port", Options.PortName),
                new XElement("BaudRate", Options.BaudRate),
                new XElement("StopBits", Options.StopBits),
                new XElement("Parity", Options.Parity)
            };

            if (Options.MasterTimeOutSec > 0)
            {
                // Seconds are converted to milliseconds, e.g. 30 becomes 30000; when
                // MasterTimeOutSec is zero or negative the TimeoutT4 element is left out entirely.
                transportSettings.Add(new XElement("TimeoutT4", Options.MasterTimeOutSec * 1000));
            }

            connectionInfo = new XElement("Config",
                new XElement("Transport", "Serial"),
                new XElement("TransportSettings", transportSettings));
        }
        else // TransportType.Network
        {
            List<XElement>? transportSettings = new()
            {
                new XElement("RemoteIP", Options.IpAddress),
                new XElement("RemotePort", Options.IpPort)
            };

            if (Options.MasterTimeOutSec > 0)
            {
                transportSettings.Add(new XElement("TimeoutT4", Options.MasterTimeOutSec * 1000));
            }

            connectionInfo = new XElement("Config",
                new XElement("Transport", "Network"),
                new XElement("TransportSettings", transportSettings));
        }

        // Environment setup
        _zvtEnvironment = new ZvtCommandEnvironment(connectionInfo.ToXmlElement());
        // Intermediate statuses from the terminal are only logged and do not affect any result.
        _zvtEnvironment.StatusReceived += OnZvtEnvironmentOnStatusReceived;
        // Both connection handlers report success without doing anything, leaving connection
        // handling to the environment's transport.
        _zvtEnvironment.OpenConnection += () => true;
        _zvtEnvironment.CloseConnection += () => true;

        //TLV data
        var tlvList = new List<TLVItem>();

        // A TransactionResult container holding five StatusCode subitems, whose byte pairs are
        // passed unchanged to the initialisation command.
        TLVItem transactionResult = new(new TLVTag(TagValue.TransactionResult));

        transactionResult.SubItems.Add(new TLVItem(new TLVTag(TagValue.StatusCode), new List<byte> { 0x04, 0x0F }));
        transactionResult.SubItems.Add(new TLVItem(new TLVTag(TagValue.StatusCode), new List<byte> { 0x04, 0xFF }));
        transactionResult.SubItems.Add(new TLVItem(new TLVTag(TagValue.StatusCode), new List<byte> { 0x06, 0x0F }));
        transactionResult.SubItems.Add(new TLVItem(new TLVTag(TagValue.StatusCode), new List<byte> { 0x06, 0x1E }));
        transactionResult.SubItems.Add(new TLVItem(new TLVTag(TagValue.StatusCode), new List<byte> { 0x06, 0xD1 }));

        if (transactionResult.SubItems.Any())
        {
            tlvList.Add(transactionResult);
        }

        _logger.Info("Initialisation command execute.");
        // Runs with CancellationToken.None, so initialisation cannot be cancelled; a timeout comes
        // back as an unsuccessful result, not an exception.
        DeviceOperationResult<InitialisationResult> operationResult =
            TerminalCall(() => _zvtEnvironment.CreateInitialisationCommand(null, tlvList)
                .Execute(CancellationToken.None));

        // The first failure level: no usable response, such as a timeout caught by TerminalCall.
        if (!operationResult.IsSuccessful)
        {
            string message = "Operation error: " + operationResult.Message;
            _logger.Info("Initialisation command execute fail. " + message);
            return new DeviceOperationResult(false, message);
        }

        // The second level: the terminal answered but rejected the command, so its protocol error
        // code and description are reported.
        if (!operationResult.Data.Success)
        {
            string message =
                $"Register command failed. Code: {operationResult.Data.ProtocolSpecificErrorCode}. Description: {operationResult.Data.ProtocolSpecificErrorDescription}.";
            _logger.Info("Initialisation command execute fail. " + message);
            return new DeviceOperationResult(false, message);
        }

        _logger.Info("Initialisation command execute OK.");

        // Base initialisation runs only after the terminal has accepted the initialisation
        // command.
        return await base.InitializeImplementation();
    }

    private void OnZvtEnvironmentOnStatusReceived(IntermediateStatus status)
    {
        _logger.Info($"ZvtEnvironment StatusCode: {status}");
    }

    /// <summary>
    /// Always reports success without contacting the terminal.
    /// </summary>
    protected override Task<DeviceOperationResult> CheckInt()
    {
        return Task.FromResult(new DeviceOperationResult(true));
    }

    public override async Task<DeviceOperationResult> Release()
    {
        // Returning early on a finalized device keeps the environment from being disposed a second
        // time.
        if (State == DeviceState.Finalized)
        {
            return new DeviceOperationResult(true, "Already finalized.");
        }

        // The null-conditional call covers a device whose initialisation never created the
        // environment.
        _zvtEnvironment?.Dispose();

        return await base.Release();
    }

    public override async Task<DeviceOperationResult<PaymentResponse>> Pay(decimal amount,
        long? lastReceiptNumber, CancellationToken cancellationToken)
    {
        _logger.Trace($"Pay: {amount}, last receipt number: {lastReceiptNumber}.");
        AuthorizationCommand command = (AuthorizationCommand)_zvtEnvironment!
            .CreatePaymentCommand(null, lastReceiptNumber);
        // Converts to cents by truncating toward zero, e.g. 12.345 becomes 1234.5 and then 1234;
        // amounts beyond int range make the explicit decimal-to-int conversion throw
        // OverflowException.
        command.CentAmount = (int)(amount * 100);

        DeviceOperationResult<PaymentResponse> result = await ProcessPaymentCommand(command, cancellationToken);
        _logger.Trace($"Pay {(result.IsSuccessful ? "OK" : "fail")}.");
        return result;
    }

    public override async Task<DeviceOperationResult<PaymentResponse>> Reversal(int receiptNumber,
        long? lastReceiptNumber, CancellationToken cancellationToken)
    {
        _logger.Trace($"Reversal: {receiptNumber}, last receipt number: {lastReceiptNumber}.");
        ReversalCommand command = (ReversalCommand)_zvtEnvironment!
            .CreateReversalCommand(null, lastReceiptNumber);
        // Identifies the earlier transaction to reverse, while lastReceiptNumber goes to the
        // command factory.
        command.ReceiptNr = receiptNumber;

        // Follows the same lock, TerminalCall and response mapping path as ProcessPaymentCommand,
        // with the ReversalCommand executed directly.
        DeviceOperationResult<PaymentResponse> result = await _readLock.Lock(() =>
        {
            DeviceOperationResult<PaymentResult> paymentResponseResult =
                TerminalCall(() => command.Execute(cancellationToken));

            return Task.FromResult(ProcessPaymentResponse(paymentResponseResult));
        });

        _logger.Trace($"Reversal {(result.IsSuccessful ? "OK" : "fail")}.");
        return result;
    }

    public override async Task<DeviceOperationResult<PaymentResponse>> Refund(decimal amount,
        long? lastReceiptNumber, CancellationToken cancellationToken)
    {
        _logger.Trace($"Refund: {amount}, last receipt number: {lastReceiptNumber}.");
        RefundCommand command = (RefundCommand)_zvtEnvironment!
            .CreateRefundCommand(null, lastReceiptNumber);
        command.CentAmount = (int)(amount * 100);

        DeviceOperationResult<PaymentResponse> result = await ProcessPaymentCommand(command, cancellationToken);
        _logger.Trace($"Refund {(result.IsSuccessful ? "OK" : "fail")}.");
        return result;
    }

    private async Task<DeviceOperationResult<PaymentResponse>> ProcessPaymentCommand(IPaymentCommand command,
        CancellationToken cancellationToken)
    {
        // The command executes synchronously inside the lock, and Task.FromResult only adapts the
        // result to the Func<Task> shape that Lock expects.
        return await _readLock.Lock(() =>
        {
            DeviceOperationResult<PaymentResult> paymentResponseResult =
                TerminalCall(() => command.Execute(cancellationToken));

            return Task.FromResult(ProcessPaymentResponse(paymentResponseResult));
        });
    }

    private DeviceOperationResult<PaymentResponse> ProcessPaymentResponse(
        DeviceOperationResult<PaymentResult> paymentResponseResult)
    {
        // A failed call carries no terminal data, so the result has no PaymentResponse.
        if (!paymentResponseResult.IsSuccessful)
        {
            return new DeviceOperationResult<PaymentResponse>(false,
                "Operation error: " + paymentResponseResult.Message);
        }

        PaymentResponse paymentResponse = ToPaymentResponse(paymentResponseResult.Data);
        // Logged before the success check, so declined transactions are logged as well.
        LogObject("CommandResult: ", paymentResponse);

        if (!paymentResponseResult.Data.Success)
        {
            // A declined payment still returns the mapped PaymentResponse, so callers get receipts
            // and card details even on failure.
            return new DeviceOperationResult<PaymentResponse>(paymentResponse, false,
                "Operation error: " +
                paymentResponseResult.Data.ProtocolSpecificErrorDescription);
        }

        return new DeviceOperationResult<PaymentResponse>(paymentResponse, true);
    }

    public override async Task<DeviceOperationResult<PaymentTerminalResponse>> EndOfDay(long? lastReceiptNumber,
        CancellationToken cancellationToken)
    {
        _logger.Trace($"End of day, last receipt number: {lastReceiptNumber}.");

        // End of day holds the lock for the whole terminal exchange, and any receipts the terminal
        // produced are returned through ProcessCommandResponse.
        return await _readLock.Lock(() =>
        {
            DeviceOperationResult<CommandResult> paymentResponseResult =
                TerminalCall(() => _zvtEnvironment!.CreateEndOfDayCommand(null, lastReceiptNumber)
                    .Execute(cancellationToken));

            DeviceOperationResult<PaymentTerminalResponse> result = ProcessCommandResponse(paymentResponseResult);
            _logger.Trace($"End of day {(result.IsSuccessful ? "OK" : "fail")}.");

            return Task.FromResult(result);
        });
    }

    public override Task<DeviceOperationResult<PaymentTerminalResponse>> Abort()
    {
        // Runs outside _readLock and with CancellationToken.None, so it is not blocked by a
        // command holding the lock and cannot itself be cancelled.
        _logger.Trace("Abort.");
        DeviceOperationResult<CommandResult> paymentResponseResult =
            TerminalCall(() => _zvtEnvironment!.CreateAbortCommand(null)
                .Execute(CancellationToken.None));

        DeviceOperationResult<PaymentTerminalResponse> result = ProcessCommandResponse(paymentResponseResult);
        _logger.Trace($"Abort {(result.IsSuccessful ? "OK" : "fail")}.");
        return Task.FromResult(result);
    }

    private DeviceOperationResult<PaymentTerminalResponse> ProcessCommandResponse(
        DeviceOperationResult<CommandResult> commandResult)
    {
        if (!commandResult.IsSuccessful)
        {
            return new DeviceOperationResult<PaymentTerminalResponse>(false,
                "Operation error: " + commandResult.Message);
        }

        // Unlike the payment path, a rejected command returns no data, so any print documents from
        // that exchange are dropped.
        if (!commandResult.Data.Success)
        {
            return new DeviceOperationResult<PaymentTerminalResponse>(false,
                "Operation error: " + commandResult.Data.ProtocolSpecificErrorDescription);
        }

        PrintDocument[]? printDocuments = ToPrintDocument(commandResult.Data.PrintDocuments);
        PaymentTerminalResponse response = new()
        {
            IsSuccessful = commandResult.Data.Success,
            Message = commandResult.Data.ProtocolSpecificErrorDescription,
            PrintDocuments = printDocuments
        };
        LogObject("CommandResult: ", response);

        return new DeviceOperationResult<PaymentTerminalResponse>(response, true);
    }

    /// <summary>
    /// Only ConnectionTimeOutException becomes a failed result; any other exception from the call
    /// reaches the caller.
    /// </summary>
    private DeviceOperationResult<T> TerminalCall<T>(Func<T> call)
    {
        try
        {
            return new DeviceOperationResult<T>(call.Invoke(), true);
        }
        catch (ConnectionTimeOutException e)
        {
            _logger.Trace(e);
            return new DeviceOperationResult<T>(false, "Operation timeout");
        }
    }

    /// <summary>
    /// Copies library print documents into the shared printing types, keeping each text's bold,
    /// size and alignment flags; null stays null and an empty array gives an empty array.
    /// </summary>
    private static PrintDocument[]? ToPrintDocument(IPrintDocument[]? documents)
    {
        if (documents == null)
        {
            return null;
        }

        PrintDocument[] result = documents.Select(d => new PrintDocument(d.PrintLines.Select(l => new PrintLine(
            l.Commands.Select(t => new PrintText(t.Text, t.Bold, t.DoubleHeight, t.DoubleWidth,
                t.Center, t.AlignRight)).ToArray())).ToArray())).ToArray();

        return result;
    }

    private static PaymentResponse ToPaymentResponse(PaymentResult paymentResult)
    {
        PrintDocument[]? pd = ToPrintDocument(paymentResult.PrintDocuments);

        // When the terminal returned no status information APDU, only the general fields are
        // filled and all card and transaction details keep their defaults.
        if (paymentResult.Data is not StatusInformationApdu statusInformationApdu)
        {
            return new PaymentResponse
            {
                IsSuccessful = paymentResult.Success,
                Message = paymentResult.ProtocolSpecificErrorDescription,
                LastTerminalMessage = paymentResult.LastTerminalMessage,
                PrintDocuments = pd
            };
        }

        // Reads the card and transaction fields out of the status information APDU.
        ZvtStatusInformation status = new(statusInformationApdu);

        PaymentResponse response = new()
        {
            IsSuccessful = paymentResult.Success,
            Message = paymentResult.ProtocolSpecificErrorDescription,
            LastTerminalMessage = paymentResult.LastTerminalMessage,
            PrintDocuments = pd,
            Amount = status.Amount == null ? null : (decimal)(status.Amount.Value / 100d),
            AdditionalTextForCreditCards = status.AdditionalTextForCreditCards,
            CardType = status.CardType?.ToString(),
            CardTypeId = status.CardTypeId,
            CardTypeName = status.CardTypeName,
            ContractNumberForCreditCards = status.ContractNumberForCreditCards,
            ExpirationDate = status.ExpirationDate,
            OriginalTraceNr = status.OriginalTraceNr,
            PanEfId = status.PanEfId,
            PaymentType = status.PaymentType.ToString(),
            ReceiptNr = status.ReceiptNr,
            SequenceNumber = status.SequenceNumber,
            TerminalId = status.TerminalId,
            TraceNr = status.TraceNr,
            TurnOverNumber = status.TurnOverNumber
        };

        return response;
    }

    private void LogObject(string message, object ob)
    {
        // Serialized with default System.Text.Json options, so the whole response object, receipts
        // included, goes into the Info log.
        string serializedOb = JsonSerializer.Serialize(ob);
        _logger.Info(message + serializedOb);
    }
}
