/*
 * Wraps the native Chameleon library in deprecated static calls that log their progress and hand
 * back a typed result. Each call writes Begin and End lines through the shared static Log and
 * casts the native return code to CuResult. Query calls wrap their output in a Maybe, with null as
 * the value when the result is not OK. InitLibrary must run first, because it sets Log's
 * verbosity, destination and folder before the other calls write to it. DeInitLibrary calls
 * Log.DeInit only after its own last write. VoidData holds a byte buffer and exposes its length
 * and a pointer wrapper over it.
 */
using System;
using ChameleonCSharpWrapper.Internal;
using ChameleonCSharpWrapper.Internal.TypeUtils;
using Custom.ChameleonCSharpWrapperE.Native;
using Log = Custom.ChameleonCSharpWrapperE.Internal.Log.Log;

namespace ChameleonCSharpWrapper;

/// <summary>
///     This class is deprecated, please use Custom.ChameleonCSharpWrapperE.Chameleon instead.
/// </summary>
[Obsolete("This class is deprecated, please use Custom.ChameleonCSharpWrapperE.Chameleon instead.")]
public static class Chameleon
{
    /// <summary>
    ///      InitLibrary is deprecated, please use Custom.ChameleonCSharpWrapperE.Chameleon.InitLibrary instead.
    ///      Initialize SDK library.
    ///      Call this method once BEFORE using any other method of this SDK
    /// </summary>
    [Obsolete("InitLibrary is deprecated, please use Custom.ChameleonCSharpWrapperE.Chameleon.InitLibrary instead.")]
    public static CuResult InitLibrary(ChameleonFeatures features, eCuLogVerbosity logVerbosity, string logFilePath,
        WorkingParams workingParams)
    {
        // When verbosity is Nothing, Log settings stay as they were and logFilePath goes to the
        // native call unchanged, even if it is null or empty.
        if (logVerbosity != eCuLogVerbosity.Nothing)
        {
            Log.BLogVerbosity = (byte)logVerbosity;
            Log.BLogDestination = (byte)eCuLogDestination.File;
            if (!string.IsNullOrEmpty(logFilePath))
            {
                Log.LogFolder = logFilePath;
            }
            else
            {
                // With no path given, the default path is used for both Log.LogFolder and the
                // native call, so both receive the same value.
                var logFilePath2 = Log.GetDefaultPath();
                Log.LogFolder = logFilePath2;
                logFilePath = logFilePath2;
            }
        }

        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<workingParams>:{workingParams.WorkingOptions}");
        // The verbosity enum is passed as a uint, and the native return code is cast back to
        // CuResult.
        var result = (CuResult)ChameleonNative.InitLibrary(
            features.Features,
            (uint)logVerbosity,
            logFilePath,
            workingParams.WorkingOptions);
        // Failure is logged at error verbosity and success at info verbosity. Either way the code
        // is returned to the caller, and no exception is thrown.
        if (result != CuResult.OK)
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
        else
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        return result;
    }

    /// <summary>
    ///     DeInitLibrary is deprecated, please use Custom.ChameleonCSharpWrapperE.Chameleon.DeInitLibrary instead.
    ///     Reset components initialization and deinitialize library.
    ///     Call this method once AFTER using the SDK (before close your application)
    /// </summary>
    [Obsolete("DeInitLibrary is deprecated, please use Custom.ChameleonCSharpWrapperE.Chameleon.DeInitLibrary instead.")]
    public static CuResult DeInitLibrary()
    {
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
        var result = (CuResult)ChameleonNative.DeInitLibrary();
        if (result != CuResult.OK)
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
        else
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        // This comes after the End write, so that line still goes through Log before DeInit runs.
        Log.DeInit();
        return result;
    }

    /// <summary>
    ///      GetLibraryRelease is deprecated, please use Custom.ChameleonCSharpWrapperE.Chameleon.GetLibraryRelease instead.
    ///      Return string release number of the SDK (MAJOR.MINOR.PATCH)
    /// </summary>
    [Obsolete("GetLibraryRelease is deprecated, please use Custom.ChameleonCSharpWrapperE.Chameleon.GetLibraryRelease instead.")]
    public static Maybe<string> GetLibraryRelease(ulong stringLength = 512)
    {
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
        // The buffer is sized by stringLength, which defaults to 512. The native call receives
        // that length cast to uint as the limit it may fill.
        var ptr = new StringPointer(stringLength);
        var result = (CuResult)ChameleonNative.GetLibraryRelease(ptr.DataPtr, (uint)ptr.Length);
        if (result != CuResult.OK)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            // On failure the buffer is not read, and the Maybe carries the error code with a null
            // string.
            return new Maybe<string>(result, null);
        }
        // AsManagedString is called twice, once for the log line and once for the returned value.
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"Library Release:{ptr.AsManagedString()}");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        return new Maybe<string>(result, ptr.AsManagedString());
    }


    /// <summary>
    ///     GetAvailableDevices is deprecated, please use Custom.ChameleonCSharpWrapperE.Chameleon.GetAvailableDevices instead.
    ///     Recherche les périphériques disponible sur les ports spécifié
    /// </summary>
    [Obsolete("GetAvailableDevices is deprecated, please use Custom.ChameleonCSharpWrapperE.Chameleon.GetAvailableDevices instead.")]
    public static Maybe<ChameleonDevice[]> GetAvailableDevices(
        eCommunicationPort port, uint searchTimeSpan, uint maxDevice = 5)
    {
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<port>:{port}");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<searchTimeSpan>:{searchTimeSpan}");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<maxDevice>:{maxDevice}");
        // Reserves room for maxDevice empty device structs for the native scan to write into.
        // deviceFoundPtr receives the number of devices actually found.
        var scannerDevicesPtr = BaseChameleonInputOutput<ScannerDeviceStruct>.EmptyStructEquivalentArray((int)maxDevice);
        var deviceFoundPtr = new TPointer<uint>(maxDevice);

        // The port enum is narrowed to a byte. The last two arguments are always 0 and IntPtr.Zero
        // here.
        var result = (CuResult)ChameleonNative.Scanner_GetDevicesAvailable(
            scannerDevicesPtr.DataPtr,
            deviceFoundPtr.DataPtr,
            (byte) port,
            searchTimeSpan,
            0,
            IntPtr.Zero);
        if (result != CuResult.OK)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return new Maybe<ChameleonDevice[]>(result, null);
        }
        // Only the first deviceFound entries are converted. For example, with maxDevice 5 and 2
        // devices found, two ChameleonDevice objects are returned.
        var scannerDevices = ScannerDevice.FromPointerArray(scannerDevicesPtr, (int)deviceFoundPtr.AsManaged());
        var chameleonDevices = new ChameleonDevice[scannerDevices.Length];
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"Found {scannerDevices.Length} devices:");
        for (var i = 0; i < scannerDevices.Length; i++)
        {
            chameleonDevices[i] = new ChameleonDevice(scannerDevices[i]);
            // Each converted device is logged at data verbosity, using its string form.
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_DATA, $" {chameleonDevices[i]}");
        }
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        return new Maybe<ChameleonDevice[]>(result, chameleonDevices);
    }
}

/// <summary>
///     This class is deprecated, please use Custom.ChameleonCSharpWrapperE.VoidData instead.
/// </summary>
[Obsolete("This class is deprecated, please use Custom.ChameleonCSharpWrapperE.VoidData instead.")]
public class VoidData
{
    public VoidData(byte[] buffer)
    {
        // The array reference is stored as is, so later changes to the caller's array show up in
        // Data.
        Data = buffer;
    }

    public byte[] Data { get; set; }

    /// <summary>
    /// This reads Data.Length each time, so it throws if Data has been set to null.
    /// </summary>
    public uint BufferSize => (uint) Data.Length;

    /// <summary>
    /// A new BytesArrayPointer is built from the current Data on every access.
    /// </summary>
    internal BytesArrayPointer VoidDataPtr => new(Data);
}
