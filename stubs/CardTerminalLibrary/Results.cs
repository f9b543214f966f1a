// Stand-in for CardTerminalLibrary (ZVT): command interfaces and the results the simulated terminal returns.
using System.Threading;
using CardTerminalLibrary.Core.PrintSupport;

namespace CardTerminalLibrary.Core.Commands
{
    public interface ICommand<out T>
    {
        T Execute(CancellationToken cancellationToken);
    }

    public interface IPaymentCommand : ICommand<Data.PaymentResult>
    {
    }
}

namespace CardTerminalLibrary.Core.Commands.Data
{
    public class CommandResult
    {
        public bool Success { get; set; }

        public string ProtocolSpecificErrorCode { get; set; }

        public string ProtocolSpecificErrorDescription { get; set; }

        public IPrintDocument[] PrintDocuments { get; set; }
    }

    public class InitialisationResult : CommandResult
    {
    }

    public class PaymentResult : CommandResult
    {
        /// <summary>The protocol's status record of the transaction (ZVT: StatusInformationApdu).</summary>
        public object Data { get; set; }

        public string LastTerminalMessage { get; set; }
    }
}

namespace CardTerminalLibrary.Core.PrintSupport
{
    public interface IPrintDocument
    {
        IPrintLine[] PrintLines { get; }
    }

    public interface IPrintLine
    {
        IPrintTextCommand[] Commands { get; }
    }

    public interface IPrintTextCommand
    {
        string Text { get; }
        bool Bold { get; }
        bool DoubleHeight { get; }
        bool DoubleWidth { get; }
        bool Center { get; }
        int? AlignRight { get; }
    }

    internal class Receipt : IPrintDocument
    {
        public Receipt(params string[] lines)
        {
            PrintLines = System.Array.ConvertAll(lines, l => (IPrintLine)new Line(l));
        }

        public IPrintLine[] PrintLines { get; }

        private class Line : IPrintLine, IPrintTextCommand
        {
            public Line(string text) => Text = text;
            public IPrintTextCommand[] Commands => new IPrintTextCommand[] { this };
            public string Text { get; }
            public bool Bold => false;
            public bool DoubleHeight => false;
            public bool DoubleWidth => false;
            public bool Center => false;
            public int? AlignRight => null;
        }
    }
}
