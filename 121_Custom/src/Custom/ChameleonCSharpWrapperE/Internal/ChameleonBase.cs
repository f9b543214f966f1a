/*
 * Runs native functions that take a device id first and return a numeric code that is cast to
 * CuResult. Each helper allocates an unmanaged buffer (string, struct or T) and passes the stored
 * DeviceID and the buffer address to the delegate. Only on CyInterface_Success does it marshal the
 * buffer back into a managed value; on any other code the value is null or default. Results come
 * back as a (code, value) tuple, so callers must check the code before using the value.
 */
using Custom.ChameleonCSharpWrapperE.Native;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Custom.ChameleonCSharpWrapperE.Internal
{
    [Obfuscation(Feature = "preserve-identity")]
    internal class ChameleonBase
    {
        public uint DeviceID { get; private set; }

        public ChameleonBase(uint deviceId)
        {
            DeviceID = deviceId;
        }

        /// <summary>
        /// StringPointer allocates stringLength + 1 bytes, but only stringLength is passed as the
        /// size. The spare byte stays as a terminator the native side is not told about, and the
        /// text is decoded only on success.
        /// </summary>
        public Tuple<CuResult, string> NativeGetString(
            Func<uint, IntPtr, uint, uint> func,    //Fct natif
            ulong stringLength = 512)               //max taille string
        {
            var str = new TypeUtils.StringPointer(stringLength);
            var retCode = (CuResult)func(DeviceID, str.DataPtr, (uint)str.Length);
            return retCode != CuResult.CyInterface_Success ?
              new Tuple<CuResult, string>(retCode, null) : new Tuple<CuResult, string>(retCode, str.AsManagedString());
        }

        public CuResult NativeSetterStruct<StructEquivalent>(Func<uint, IntPtr, uint> function, BaseChameleonInputOutput<StructEquivalent> inputStruct)
        {
            //parameters to native
            var p_CropSize = inputStruct.Pointer;
            var ret = (CuResult)function(DeviceID, p_CropSize.DataPtr);
            // This keeps the Pointer wrapper reachable until the native call has returned, so no
            // finalizer can free its buffer while the function may still be using DataPtr.
            GC.KeepAlive(p_CropSize);
            return ret;
        }

        public CuResult NativeSetString(Func<uint, IntPtr, uint> function, string value)
        {
            var str = new TypeUtils.StringPointer(value);
            var ret = (CuResult)function(DeviceID, str.DataPtr);
            // Once DataPtr has been read, nothing else uses str. Without this call the
            // StringPointer could be collected during the native call, and its finalizer would
            // free the buffer in use.
            GC.KeepAlive(str);
            return ret;
        }

        /// <summary>
        /// T needs a parameterless constructor. The native struct is read and copied into a new T
        /// only on success; otherwise the tuple carries null and no T is created.
        /// </summary>
        public Tuple<CuResult, T> NativeGetParameters<T, StructEquivalent>(Func<uint, IntPtr, uint> function) 
            where T : BaseChameleonInputOutput<StructEquivalent>, new()
        {
            var structPointer = BaseChameleonInputOutput<StructEquivalent>.EmptyStructEquivalentPtr();
            var retCode = (CuResult)function(DeviceID, structPointer.DataPtr);
            if (retCode != CuResult.CyInterface_Success)
                return new Tuple<CuResult, T>(retCode, null);

            var structEquivalent = structPointer.AsManaged();
            var managedOutput = new T();
            managedOutput.FillWithStructEquivalent(structEquivalent);

            return new Tuple<CuResult, T>(retCode, managedOutput);
        }

        /// <summary>
        /// The TPointer buffer goes through RtlZeroMemory before the call, so the native side
        /// writes into a fresh block. On failure default(T) is returned and the buffer is not read.
        /// </summary>
        public Tuple<CuResult, T> NativeGetT<T>(Func<uint, IntPtr, uint> function)
        {
            var ptr = new TypeUtils.TPointer<T>();
            var retCode = (CuResult)function(DeviceID, ptr.DataPtr);
            return retCode != CuResult.CyInterface_Success ?
                new Tuple<CuResult, T>(retCode, default) : new Tuple<CuResult, T>(retCode, ptr.AsManaged());
        }

        /// <summary>
        /// Works like NativeGetT, with one extra ushort argument passed between the device id and
        /// the buffer address.
        /// </summary>
        public Tuple<CuResult, T> NativeGetTWithParam<T>(Func<uint, ushort, IntPtr, uint> function, ushort param)
        {
            var ptr = new TypeUtils.TPointer<T>();
            CuResult retCode = (CuResult)function(DeviceID, param, ptr.DataPtr);
            return retCode != CuResult.CyInterface_Success ?
                new Tuple<CuResult, T>(retCode, default) : new Tuple<CuResult, T>(retCode, ptr.AsManaged());
        }
    }
}
