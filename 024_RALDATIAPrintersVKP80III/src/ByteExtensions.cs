/*
 * Tests a byte against a mask: whether every mask bit is set, or every mask bit is cleared.
 */
namespace RALDATIA.Printers.VKP80III;
public static class ByteExtensions
{
    public static bool AreBitsSet(this byte b, byte mask) => (b & mask) == mask;
    public static bool AreBitsCleared(this byte b, byte value) => (~b & value) == value;
}
