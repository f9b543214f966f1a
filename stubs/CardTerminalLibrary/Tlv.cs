// Stand-in for CardTerminalLibrary (ZVT): TLV parameters sent with the registration.
using System.Collections.Generic;

namespace CardTerminalLibrary.Core.Protocols.ZVT.ApplicationLayer.Parameters.TLV
{
    public enum TagValue
    {
        StatusCode = 0x1F16,
        TransactionResult = 0x2F,
    }

    public class TLVTag
    {
        public TLVTag(TagValue tag) => Tag = tag;

        public TagValue Tag { get; }
    }

    public class TLVItem
    {
        public TLVItem(TLVTag tag) : this(tag, new List<byte>())
        {
        }

        public TLVItem(TLVTag tag, List<byte> value)
        {
            Tag = tag;
            Value = value;
        }

        public TLVTag Tag { get; }

        public List<byte> Value { get; }

        public List<TLVItem> SubItems { get; } = new List<TLVItem>();
    }
}

namespace CardTerminalLibrary.Core.Protocols.ZVT.ApplicationLayer.Parameters
{
    public enum PaymentTypeEnum
    {
        Offline,
        OnlineWithPin,
    }
}

namespace CardTerminalLibrary.Core.Protocols.ZVT.TransportLayer
{
    public class ConnectionTimeOutException : System.Exception
    {
        public ConnectionTimeOutException(string message) : base(message)
        {
        }
    }
}
