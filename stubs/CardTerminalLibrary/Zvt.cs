// Stand-in for CardTerminalLibrary (ZVT): the command environment and its commands. There is no ZVT
// transport: a simulated terminal answers in-process. It needs the transport settings 072 writes
// (Serial: Port; Network: RemoteIP and RemotePort), else it times out as an absent terminal would.
// It books payments under increasing receipt numbers; a reversal needs a booked, unreversed receipt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;
using CardTerminalLibrary.Core.Commands;
using CardTerminalLibrary.Core.Commands.Data;
using CardTerminalLibrary.Core.PrintSupport;
using CardTerminalLibrary.Core.Protocols.ZVT.ApplicationLayer.APDU;
using CardTerminalLibrary.Core.Protocols.ZVT.ApplicationLayer.Commands;
using CardTerminalLibrary.Core.Protocols.ZVT.ApplicationLayer.Parameters;
using CardTerminalLibrary.Core.Protocols.ZVT.ApplicationLayer.Parameters.TLV;
using CardTerminalLibrary.Core.Protocols.ZVT.TransportLayer;

namespace CardTerminalLibrary.Core.Protocols.ZVT.ApplicationLayer
{
    public enum IntermediateStatus
    {
        InsertCard = 0x0A,
        PleaseWait = 0x17,
        PaymentSuccessful = 0x1B,
    }

    public delegate void IntermediateStatusDelegate(IntermediateStatus status);

    public delegate bool ConnectionDelegate();

    public class ZvtCommandEnvironment : IDisposable
    {
        private static readonly object Terminal = new object();
        private static readonly Dictionary<long, long> Booked = new Dictionary<long, long>();
        private static long _lastReceipt;
        private static long _turnover;

        private readonly string _transportError;

        public ZvtCommandEnvironment(XmlElement config)
        {
            var transport = config?["Transport"]?.InnerText;
            var settings = config?["TransportSettings"];
            string Setting(string name) => settings?[name]?.InnerText;
            _transportError = transport switch
            {
                "Serial" when !string.IsNullOrEmpty(Setting("Port")) => null,
                "Network" when !string.IsNullOrEmpty(Setting("RemoteIP")) && int.TryParse(Setting("RemotePort"), out _) => null,
                _ => $"No ZVT terminal answers on transport '{transport}'."
            };
        }

        public event IntermediateStatusDelegate StatusReceived;

        public event ConnectionDelegate OpenConnection;

        public event ConnectionDelegate CloseConnection;

        public ICommand<InitialisationResult> CreateInitialisationCommand(XmlElement settings, List<TLVItem> tlv)
        {
            return new Command<InitialisationResult>(this, () => Ok(new InitialisationResult()));
        }

        public IPaymentCommand CreatePaymentCommand(XmlElement settings, long? lastReceiptNumber)
        {
            return new AuthorizationCommand(this);
        }

        public IPaymentCommand CreateRefundCommand(XmlElement settings, long? lastReceiptNumber)
        {
            return new RefundCommand(this);
        }

        public IPaymentCommand CreateReversalCommand(XmlElement settings, long? lastReceiptNumber)
        {
            return new ReversalCommand(this);
        }

        public ICommand<CommandResult> CreateEndOfDayCommand(XmlElement settings, long? lastReceiptNumber)
        {
            return new Command<CommandResult>(this, () =>
            {
                long total;
                lock (Terminal)
                {
                    total = _turnover;
                    _turnover = 0;
                }

                return Ok(new CommandResult { PrintDocuments = new IPrintDocument[] { new Receipt("END OF DAY", $"TOTAL {total / 100m:0.00}") } });
            });
        }

        public ICommand<CommandResult> CreateAbortCommand(XmlElement settings)
        {
            return new Command<CommandResult>(this, () => Ok(new CommandResult()));
        }

        public void Dispose()
        {
        }

        internal T Run<T>(Func<T> answer, CancellationToken cancellationToken)
        {
            if (_transportError != null)
            {
                throw new ConnectionTimeOutException(_transportError);
            }

            OpenConnection?.Invoke();
            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                return answer();
            }
            finally
            {
                CloseConnection?.Invoke();
            }
        }

        internal PaymentResult Book(int cents, long? reversedReceipt)
        {
            StatusReceived?.Invoke(IntermediateStatus.InsertCard);
            long receipt;
            lock (Terminal)
            {
                if (reversedReceipt != null)
                {
                    if (!Booked.Remove(reversedReceipt.Value, out var bookedCents))
                    {
                        return new PaymentResult { Success = false, ProtocolSpecificErrorCode = "64", ProtocolSpecificErrorDescription = "receipt-no. not found" };
                    }

                    cents = (int)-bookedCents;
                }

                receipt = ++_lastReceipt;
                _turnover += cents;
                if (reversedReceipt == null && cents > 0)
                {
                    Booked[receipt] = cents;
                }
            }

            StatusReceived?.Invoke(IntermediateStatus.PaymentSuccessful);
            return Ok(new PaymentResult
            {
                LastTerminalMessage = "Payment successful",
                Data = new StatusInformationApdu(Math.Abs(cents), receipt, receipt, reversedReceipt),
                PrintDocuments = new IPrintDocument[] { new Receipt("CARD PAYMENT", $"AMOUNT {cents / 100m:0.00}", $"RECEIPT {receipt}") }
            });
        }

        private static T Ok<T>(T result) where T : CommandResult
        {
            result.Success = true;
            return result;
        }

        private class Command<T> : ICommand<T>
        {
            private readonly ZvtCommandEnvironment _environment;
            private readonly Func<T> _answer;

            public Command(ZvtCommandEnvironment environment, Func<T> answer)
            {
                _environment = environment;
                _answer = answer;
            }

            public T Execute(CancellationToken cancellationToken) => _environment.Run(_answer, cancellationToken);
        }
    }

    /// <summary>The card and transaction fields of a status information record.</summary>
    public class ZvtStatusInformation
    {
        public ZvtStatusInformation(StatusInformationApdu apdu)
        {
            Amount = apdu.Amount;
            ReceiptNr = apdu.ReceiptNr;
            TraceNr = apdu.TraceNr;
            OriginalTraceNr = apdu.OriginalTraceNr;
        }

        public long? Amount { get; }
        public string AdditionalTextForCreditCards => null;
        public byte? CardType => 0x05;
        public byte? CardTypeId => 0x05;
        public string CardTypeName => "girocard";
        public string ContractNumberForCreditCards => null;
        public DateTime? ExpirationDate => new DateTime(2030, 12, 1);
        public long? OriginalTraceNr { get; }
        public string PanEfId => "6726000000000000000";
        public PaymentTypeEnum PaymentType => PaymentTypeEnum.OnlineWithPin;
        public long? ReceiptNr { get; }
        public long? SequenceNumber => ReceiptNr;
        public long? TerminalId => 52500001;
        public long? TraceNr { get; }
        public long? TurnOverNumber => ReceiptNr;
    }
}

namespace CardTerminalLibrary.Core.Protocols.ZVT.ApplicationLayer.APDU
{
    public class StatusInformationApdu
    {
        internal StatusInformationApdu(long amount, long receiptNr, long traceNr, long? originalTraceNr)
        {
            Amount = amount;
            ReceiptNr = receiptNr;
            TraceNr = traceNr;
            OriginalTraceNr = originalTraceNr;
        }

        public long Amount { get; }
        public long ReceiptNr { get; }
        public long TraceNr { get; }
        public long? OriginalTraceNr { get; }
    }
}

namespace CardTerminalLibrary.Core.Protocols.ZVT.ApplicationLayer.Commands
{
    public class AuthorizationCommand : IPaymentCommand
    {
        private readonly ZvtCommandEnvironment _environment;

        internal AuthorizationCommand(ZvtCommandEnvironment environment) => _environment = environment;

        public int CentAmount { get; set; }

        public virtual PaymentResult Execute(CancellationToken cancellationToken) =>
            _environment.Run(() => _environment.Book(CentAmount, null), cancellationToken);
    }

    public class RefundCommand : IPaymentCommand
    {
        private readonly ZvtCommandEnvironment _environment;

        internal RefundCommand(ZvtCommandEnvironment environment) => _environment = environment;

        public int CentAmount { get; set; }

        public PaymentResult Execute(CancellationToken cancellationToken) =>
            _environment.Run(() => _environment.Book(-CentAmount, null), cancellationToken);
    }

    public class ReversalCommand : IPaymentCommand
    {
        private readonly ZvtCommandEnvironment _environment;

        internal ReversalCommand(ZvtCommandEnvironment environment) => _environment = environment;

        public int ReceiptNr { get; set; }

        public PaymentResult Execute(CancellationToken cancellationToken) =>
            _environment.Run(() => _environment.Book(0, ReceiptNr), cancellationToken);
    }
}
