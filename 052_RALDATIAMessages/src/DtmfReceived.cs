/*
 * Stores one byte code, which limits the value to the range zero through 255.
 */
namespace RALDATIA.Messages;

public class DtmfReceived(byte code)
{
    public byte Code { get; } = code;
}
