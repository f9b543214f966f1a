/*
 * Static entry points for the whole native library: initializing it with logging setup, shutting
 * it down, reading its release string, and listing scanner devices. Each method logs Begin, calls
 * the native function, logs and throws ChameleonException when the CuResult is not OK, and
 * otherwise logs the result and End. InitLibrary configures Log before its first Log.Write, and
 * DeInitLibrary calls Log.DeInit last, only after the native shutdown succeeds. Found devices come
 * back as ScannerDevice values, and each is wrapped in a ChameleonDevice.
 */
using Custom.ChameleonCSharpWrapperE.Native;

using Custom.ChameleonCSharpWrapperE.Internal;
using Custom.ChameleonCSharpWrapperE.Internal.Log;

namespace Custom.ChameleonCSharpWrapperE;

public static class Chameleon
{
    public static void InitLibrary
        (
        ChameleonFeatures features,
        eCuLogVerbosity logVerbosity,
        string logFilePath,
        WorkingParams workingParams
        )
    {
        // With NONE, Log settings are left unchanged and logFilePath reaches native code as given.
        if (eCuLogVerbosity.NONE != logVerbosity)
        {
            Log.BLogVerbosity = (byte)logVerbosity;
            Log.BLogDestination = 1;
            if (false == string.IsNullOrEmpty(logFilePath))
            {
                Log.LogFolder = logFilePath;
            }
            else
            {
                // The default path is also written back into logFilePath, so the native library
                // and the managed Log use the same folder.
                string defaultFilePath = Log.GetDefaultPath();
                Log.LogFolder = defaultFilePath;
                logFilePath = defaultFilePath;
            }
        }

        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<workingParams>:{workingParams.WorkingOptions}");

        // The enum is passed as its numeric value, and the feature and option values go through
        // unchanged.
        var result = (CuResult)ChameleonNative.InitLibrary(features.Features, (uint)logVerbosity, logFilePath, workingParams.WorkingOptions);

        if (CuResult.OK != result)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            throw new ChameleonException(result);
        }

        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
    }

    public static void DeInitLibrary()
    {
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

        var result = (CuResult)ChameleonNative.DeInitLibrary();

        if (CuResult.OK != result)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            throw new ChameleonException(result);
        }

        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

        // An exception thrown above skips this line, so Log stays initialized when native shutdown
        // fails.
        Log.DeInit();
    }

    public static string GetLibraryRelease()
    {
        // This 512 is the byte capacity of the buffer that native code writes the release text
        // into.
        var stringSize = 512ul;
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
        var stringReturn = new TypeUtils.StringPointer(stringSize);
        var result = (CuResult)ChameleonNative.GetLibraryRelease(stringReturn.DataPtr, (uint)stringReturn.Length);

        if (CuResult.OK != result)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            throw new ChameleonException(result);
        }

        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"Library Release:{stringReturn.AsManagedString()}");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

        // The buffer is decoded again here, separately from the decode used for logging.
        return stringReturn.AsManagedString();
    }

    public static ChameleonDevice[] GetAvailableDevices(eCommunicationPort port, uint searchTimeSpan, uint maxDevice = 5)
    {
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<port>:{port}");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<searchTimeSpan>:{searchTimeSpan}");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<maxDevice>:{maxDevice}");

        // Space for maxDevice zeroed device structs is reserved. The native call can therefore
        // report at most that many devices.
        var devicesArrayEquivalentPtr = BaseChameleonInputOutput<ScannerDeviceStruct>.EmptyStructEquivalentArray((int)maxDevice);
        // This count cell starts at maxDevice. Its value after the call is taken as the number of
        // entries to read from the array.
        var devicesArraySizePtr = new TypeUtils.TPointer<uint>(maxDevice);

        var result = (CuResult)ChameleonNative.Scanner_GetDevicesAvailable(
            devicesArrayEquivalentPtr.DataPtr,
            devicesArraySizePtr.DataPtr,
            (byte)port, searchTimeSpan, 0, 0);

        if (CuResult.OK != result)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            throw new ChameleonException(result);
        }

        // Only the first count entries are converted, so unused slots in the array are ignored.
        var scanArray = ScannerDevice.FromPointerArray(devicesArrayEquivalentPtr, (int)devicesArraySizePtr.AsManaged());
        var cameleonArray = new ChameleonDevice[scanArray.Length];

        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"Found {scanArray.Length} devices:");
        for (var i = 0; i < scanArray.Length; i++)
        {
            cameleonArray[i] = new ChameleonDevice(scanArray[i]);
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_DATA, $" {cameleonArray[i].ToString()}");
        }

        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
        Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

        return cameleonArray;
    }
}
