// Stand-in for pcsc-sharp (namespace PCSC): context, reader and the enums the project calls.
using System;

namespace PCSC
{
    public enum SCardScope
    {
        User = 0,
        Terminal = 1,
        System = 2,
    }

    public enum SCardShareMode
    {
        Exclusive = 1,
        Shared = 2,
        Direct = 3,
    }

    [Flags]
    public enum SCardProtocol
    {
        Unset = 0,
        T0 = 1,
        T1 = 2,
        Raw = 4,
        Any = T0 | T1,
    }

    public enum SCardError
    {
        Success = 0,
        UnknownReader = unchecked((int)0x80100009),
        NoSmartcard = unchecked((int)0x8010000C),
        NotTransacted = unchecked((int)0x80100016),
        RemovedCard = unchecked((int)0x80100069),
    }

    public interface ISCardContext : IDisposable
    {
        string[] GetReaders();
    }

    public class ContextFactory
    {
        public static ContextFactory Instance { get; } = new ContextFactory();

        public ISCardContext Establish(SCardScope scope) => new SCardContext();

        private class SCardContext : ISCardContext
        {
            public string[] GetReaders() => new[] { StandIn.ReaderName };

            public void Dispose()
            {
            }
        }
    }

    public static class SCardPCI
    {
        public static IntPtr GetPci(SCardProtocol protocol) => new IntPtr((int)protocol);
    }

    public class SCardReader : IDisposable
    {
        private byte[] _card;

        public SCardReader(ISCardContext context)
        {
        }

        public SCardProtocol ActiveProtocol { get; private set; }

        public SCardError Connect(string readerName, SCardShareMode mode, SCardProtocol preferredProtocol)
        {
            if (readerName != StandIn.ReaderName)
            {
                return SCardError.UnknownReader;
            }

            _card = StandIn.CardUid;
            if (_card == null)
            {
                return SCardError.RemovedCard;
            }

            ActiveProtocol = SCardProtocol.T1;
            return SCardError.Success;
        }

        /// <summary>Answers GET DATA (FF CA 00 00 00) with the card UID and 90 00; the buffer is resized to the answer.</summary>
        public SCardError Transmit(IntPtr sendPci, byte[] sendBuffer, ref byte[] receiveBuffer)
        {
            if (_card == null || StandIn.CardUid != _card)
            {
                return SCardError.RemovedCard;
            }

            if (sendBuffer.Length < 2 || sendBuffer[0] != 0xFF || sendBuffer[1] != 0xCA)
            {
                receiveBuffer = new byte[] { 0x6A, 0x81 };
                return SCardError.Success;
            }

            var answer = new byte[_card.Length + 2];
            _card.CopyTo(answer, 0);
            answer[_card.Length] = 0x90;
            answer[_card.Length + 1] = 0x00;
            receiveBuffer = answer;
            return SCardError.Success;
        }

        public void Dispose()
        {
        }
    }
}

namespace PCSC.Exceptions
{
    public class PCSCException : Exception
    {
        public PCSCException(SCardError error) : base(error.ToString())
        {
            SCardError = error;
        }

        public SCardError SCardError { get; }
    }
}

namespace PCSC.Utils
{
    public static class SCardHelper
    {
        public static string StringifyError(SCardError error) => error.ToString();
    }
}
