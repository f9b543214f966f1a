/*
 * Calls native device functions for one device and turns their raw uint return codes into CuResult
 * values. Every helper passes DeviceID as the first argument. Each helper sets up an unmanaged
 * buffer from TypeUtils, lets the native function read or fill it, and then either returns the
 * code or wraps the code and any decoded value in a Maybe. When the code is not OK, the Maybe
 * carries null or default, so callers must check the result before using the value.
 */
using System.Reflection;

namespace ChameleonCSharpWrapper.Internal;

[Obfuscation(Feature = "preserve-identity")]
class ChameleonBase
{
    public uint DeviceID { get; private set; }

    public ChameleonBase(uint deviceId) => DeviceID = deviceId;

    /// <summary>
    /// The buffer size goes to native code as a uint, and the same size is used when reading the
    /// bytes back. The default size is 512.
    /// </summary>
    public Maybe<string> NativeGetString(Func<uint, nint, uint, uint> func, ulong stringLength = 512)
    {
        var stringPtr = new TypeUtils.StringPointer(stringLength);
        var result = (CuResult)func(DeviceID, stringPtr.DataPtr, (uint)stringPtr.Length);
        return CuResult.OK != result ? new Maybe<string>(result, null) : new Maybe<string>(result, stringPtr.AsManagedString());
    }

    public CuResult NativeSetterStruct<StructEquivalent>(Func<uint, nint, uint> function, BaseChameleonInputOutput<StructEquivalent> inputStruct)
    {
        var structPtr = inputStruct.Pointer;

        var result = (CuResult)function(DeviceID, structPtr.DataPtr);
        // The wrapper's finalizer frees DataPtr. KeepAlive stops it from being collected, and its
        // memory freed, while the native call may still be using the pointer.
        GC.KeepAlive(structPtr);
        return result;
    }

    public CuResult NativeSetString(Func<uint, nint, uint> function, string value)
    {
        var param = new TypeUtils.StringPointer(value);
        var result = (CuResult)function(DeviceID, param.DataPtr);
        GC.KeepAlive(param);
        return result;
    }

    /// <summary>
    /// The native function fills a blank struct buffer. Only on OK is that struct copied out and
    /// loaded into a new T through FillWithStructEquivalent.
    /// </summary>
    public Maybe<T> NativeGetParameters<T, StructEquivalent>(Func<uint, nint, uint> function) where T : BaseChameleonInputOutput<StructEquivalent>, new()
    {
        var returnParameterPtr = BaseChameleonInputOutput<StructEquivalent>.EmptyStructEquivalentPtr();
        var result = (CuResult)function(DeviceID, returnParameterPtr.DataPtr);

        if (CuResult.OK != result)
        {
            return new Maybe<T>(result, default(T));
        }

        var returnStruct = returnParameterPtr.AsManaged();
        var returnValue = new T();
        returnValue.FillWithStructEquivalent(returnStruct);
        return new Maybe<T>(result, returnValue);
    }

    /// <summary>
    /// The TPointer buffer starts zero-filled, so a field that the native side does not write reads
    /// back as zero.
    /// </summary>
    public Maybe<T> NativeGetT<T>(Func<uint, nint, uint> function)
    {
        var returnValue = new TypeUtils.TPointer<T>();
        var result = (CuResult)function(DeviceID, returnValue.DataPtr);

        return CuResult.OK != result ? new Maybe<T>(result, default) : new Maybe<T>(result, returnValue.AsManaged());
    }

    public Maybe<T> NativeGetTWithParam<T>(Func<uint, UInt16, nint, uint> function, UInt16 param)
    {
        var returnValue = new TypeUtils.TPointer<T>();
        var result = (CuResult)function(DeviceID, param, returnValue.DataPtr);

        return CuResult.OK != result ? new Maybe<T>(result, default) : new Maybe<T>(result, returnValue.AsManaged());
    }
}
