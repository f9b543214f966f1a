/*
 * Wraps a byte array whose length is reported as a uint buffer size.
 */
using Custom.ChameleonCSharpWrapperE.Internal;

namespace Custom.ChameleonCSharpWrapperE;

public class VoidData
{
    public byte[] Data { get; set; }
    public uint BufferSize => (uint)Data.Length;

    public VoidData(byte[] buffer)
    {
        Data = buffer;
    }

    /// <summary>
    /// Each access allocates a new unmanaged copy of Data.
    /// </summary>
    internal TypeUtils.BytesArrayPointer VoidDataPtr => new TypeUtils.BytesArrayPointer(Data);
}
