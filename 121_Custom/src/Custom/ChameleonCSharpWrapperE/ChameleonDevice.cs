/*
 * Wraps one scanner, identified by the device id copied from a ScannerDevice, and exposes its
 * operations as methods that forward to the native Chameleon API. Some methods call
 * ChameleonNative directly. Others go through generic helpers on an internal ChameleonBase that
 * was created with the same id and hands back a result code with the converted value. Each device
 * operation follows the same pattern: log the entry and inputs, make the native call, log and
 * throw ChameleonException on any nonzero CuResult, and otherwise log and return the output.
 * Outputs travel through unmanaged holders (TPointer, StringPointer, BytesArrayPointer, struct
 * pointers); these are read with AsManaged or AsManagedString only after the call and mapped to
 * managed types with FillWithStructEquivalent. The only mutable state is IsConnected, which only
 * Connect and Disconnect change.
 */
using System;
using Custom.ChameleonCSharpWrapperE.Native;
using Custom.ChameleonCSharpWrapperE.Internal;
using Custom.ChameleonCSharpWrapperE.Internal.Log;
using static Custom.ChameleonCSharpWrapperE.Internal.TypeUtils;

namespace Custom.ChameleonCSharpWrapperE
{
    /// <summary>
    /// Built from a ScannerDevice and never re-targeted: DeviceID, chbase and ScannerDeviceData all
    /// have private setters or are set only in the constructor, so one instance always talks to the
    /// same device id. No method checks IsConnected before calling native code, so calling order is
    /// left to the caller and to whatever codes the native side returns.
    /// </summary>
    public class ChameleonDevice
    {
        /// <summary>
        /// Passed as the first argument to every native call made by this class, and logged as
        /// eight hex digits via the X8 format, so an id of 26 appears in the log as 0x0000001A.
        /// </summary>
        public uint DeviceID { get; private set; }

        /// <summary>
        /// Kept as given so that ToString can delegate to it; the class reads only its DeviceId, in
        /// the constructor.
        /// </summary>
        public ScannerDevice ScannerDeviceData { get; private set; }

        /// <summary>
        /// Starts false and changes only when Connect or Disconnect gets CuResult.OK back; it is a
        /// record of this instance's own calls, not a value read from the device, so a reset or a
        /// connection dropped elsewhere does not change it.
        /// </summary>
        public bool IsConnected { get; private set; } = false;

        /// <summary>
        /// Generic call helper bound to the same device id as DeviceID; the getters and setters
        /// that use NativeGetString, NativeGetT, NativeGetTWithParam, NativeGetParameters or
        /// NativeSetterStruct depend on it, while the other methods bypass it and call
        /// ChameleonNative directly.
        /// </summary>
        Internal.ChameleonBase chbase = null;

        /// <summary>
        /// The argument is dereferenced on the first line, so a null ScannerDevice fails here with
        /// a NullReferenceException rather than on a later call; because DeviceID and chbase are
        /// both taken from the same DeviceId they cannot disagree.
        /// </summary>
        public ChameleonDevice(ScannerDevice scannerDeviceData)
        {
            this.DeviceID = scannerDeviceData.DeviceId;
            this.chbase = new Internal.ChameleonBase(scannerDeviceData.DeviceId);
            ScannerDeviceData = scannerDeviceData;
        }

        /// <summary>
        /// The path string is passed to the native call unchanged, with no local check that it
        /// exists. checkValidity is turned into a uint by Convert.ToUInt32, giving 1 for true and 0
        /// for false, because the native signature takes a number rather than a bool.
        /// </summary>
        public void UpdateFirmware(string firmwarePath, bool checkValidity = true)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<firmwarePath>:{0}", firmwarePath));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<checkValidity>:{0}", checkValidity));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.UpdateFirmware(this.DeviceID, firmwarePath, Convert.ToUInt32(checkValidity));

            // Comparing an enum with the literal 0 compiles because constant zero converts
            // implicitly to any enum type, so this tests the raw code against zero; the same check
            // is repeated in every method below.
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Delegates buffer allocation, the native call and string conversion to
        /// chbase.NativeGetString, which returns the result code and the string as a tuple; the
        /// string is used only after the code has been checked.
        /// </summary>
        public string GetFirmwareRelease()
        {
            // Capacity handed to NativeGetString for the native call to write into; how that
            // helper counts and terminates the buffer is decided there, so a release string that
            // needs more room depends on its handling, not on this method.
            UInt64 bufferSizeC = 512;

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // The empty default is never returned: a failing call throws before the assignment
            // below, and a successful one overwrites it.
            string value = "";

            // PInvoke to Chameleon API
            var (result, getterRedirectedValue) = chbase.NativeGetString(ChameleonNative.GetFirmwareRelease, bufferSizeC);

            // Handle returnings
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));

            // Assigned only after the zero check, so callers never see a string produced by a
            // failed call.
            value = getterRedirectedValue;
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value:{0}", value));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;

        }

        /// <summary>
        /// Same flow as GetFirmwareRelease, with the same 512 capacity, but calls the native
        /// hardware-release getter through NativeGetString.
        /// </summary>
        public string GetHardwareRelease()
        {
            UInt64 bufferSizeC = 512;

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            string value = "";

            // PInvoke to Chameleon API
            var (result, getterRedirectedValue) = chbase.NativeGetString(ChameleonNative.GetHardwareRelease, bufferSizeC);

            // Handle returnings
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));

            value = getterRedirectedValue;
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value:{0}", value));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;

        }

        /// <summary>
        /// Same flow as GetFirmwareRelease, with a 512 capacity, calling the native model-release
        /// getter through NativeGetString.
        /// </summary>
        public string GetModelRelease()
        {
            UInt64 bufferSizeC = 512;

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            string value = "";

            // PInvoke to Chameleon API
            var (result, getterRedirectedValue) = chbase.NativeGetString(ChameleonNative.GetModelRelease, bufferSizeC);

            // Handle returnings
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));

            value = getterRedirectedValue;
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value:{0}", value));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;

        }

        /// <summary>
        /// Issues the native reset with only the device id; IsConnected is left as it was, so after
        /// a reset that flag may no longer match the device until Connect or Disconnect is called
        /// again.
        /// </summary>
        public void HardwareReset()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.HardwareReset(this.DeviceID);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Same shape as HardwareReset, but calls the HardwareResetRT native entry point; it
        /// likewise leaves IsConnected untouched.
        /// </summary>
        public void HardwareResetRT()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.HardwareResetRT(this.DeviceID);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Opens the connection with the native Scanner_Connect call. On a nonzero code the flag is
        /// not set to true and the method throws, so a caller that catches the exception can rely
        /// on IsConnected being unchanged.
        /// </summary>
        public void Connect()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_Connect(this.DeviceID);

            // The flag is updated from the raw result before the error check, so the assignment
            // happens on the OK path regardless of how the following throw behaves.
            if (result == CuResult.OK) IsConnected = true;

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Mirror of Connect: IsConnected is cleared only when the native call returns OK, so a
        /// failed disconnect leaves the flag true and throws.
        /// </summary>
        public void Disconnect()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_Disconnect(this.DeviceID);

            // Cleared before the error check so the flag reflects a successful native disconnect
            // even though the logging and return come afterwards.
            if (result == CuResult.OK) IsConnected = false;

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// NativeGetParameters is given both the managed type and its native struct type; the
        /// helper allocates the struct, calls Scanner_GetStatus, and fills a ScannerStatus from it,
        /// returning it with the code.
        /// </summary>
        public ScannerStatus GetStatus()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            var (result, value) = chbase.NativeGetParameters<ScannerStatus, ScannerStatusStruct>(ChameleonNative.Scanner_GetStatus);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            // ScannerStatus is logged on its own line after a newline because its ToString output
            // is placed after the label, which keeps multi-line output readable.
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value:\n{0}", value));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;
        }

        /// <summary>
        /// Does by hand what NativeGetParameters does for one struct, because Scanner_GetStatusEx
        /// fills two structs in a single call. Item1 of the tuple is the basic ScannerStatus and
        /// Item2 the ScannerStatusExtended; both come from the same native call, so they describe
        /// the same moment.
        /// </summary>
        public Tuple<ScannerStatus, ScannerStatusExtended> GetStatusEx()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // Empty Structs
            var dataStrucPtr = BaseChameleonInputOutput<ScannerStatusStruct>.EmptyStructEquivalentPtr();
            var dataStrucPtrExtended = BaseChameleonInputOutput<ScannerStatusExtendedStruct>.EmptyStructEquivalentPtr();

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_GetStatusEx(DeviceID, dataStrucPtr.DataPtr, dataStrucPtrExtended.DataPtr);
            // On failure the method throws before either struct is read, so partially written data
            // is never converted.
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }

            // Parse result to usable output
            var ouputStruc = dataStrucPtr.AsManaged();
            var output = new ScannerStatus();
            // FillWithStructEquivalent copies the native struct's fields into the new managed
            // object, which is what the caller receives.
            output.FillWithStructEquivalent(ouputStruc);

            var ouputStrucExtended = dataStrucPtrExtended.AsManaged();
            var outputExtended = new ScannerStatusExtended();
            outputExtended.FillWithStructEquivalent(ouputStrucExtended);

            var value = new Tuple<ScannerStatus, ScannerStatusExtended>(output, outputExtended);

            // Handle returnings
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value ScannerStatus:\n{0}", value.Item1));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value ScannerStatusExtended:\n{0}", value.Item2));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;
        }

        /// <summary>
        /// Any nonzero code throws instead of returning false, so an offline state reported as a
        /// nonzero code reaches the caller as ChameleonException. The boolean is result ==
        /// CuResult.OK, evaluated only after nonzero codes have already thrown.
        /// </summary>
        public bool IsOnline()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_IsOnline(this.DeviceID);
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result == CuResult.OK ? true : false));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return result == CuResult.OK ? true : false;
        }

        /// <summary>
        /// Passes the unmanaged struct behind parameters.Pointer to Scanner_StartScan together with
        /// two uint holders named for image lengths A and B. The method returns nothing, so images
        /// are collected separately, for example with GetLastScannerImages.
        /// </summary>
        public void StartScanner(ScanParameters parameters)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<parameters>:\n{0}", parameters));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // Pointer exposes the DataPtr handed to the native call; the parameters object is read
            // only through it and is not changed here.
            var pointerInputStruct = parameters.Pointer;

            uint val1 = 0;
            // val1 is copied into the holder as its starting value of 0; later writes through
            // DataPtr go to the holder, not to the local variable.
            var imageLenAPtr = new TPointer<uint>(val1);

            uint val2 = 0;
            var imageLenBPtr = new TPointer<uint>(val2);

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_StartScan(this.DeviceID, pointerInputStruct.DataPtr, imageLenAPtr.DataPtr, imageLenBPtr.DataPtr);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Two-phase read. First, Scanner_GetLastImageDataSize reports how large image A and image
        /// B are. Next, buffers of exactly those sizes are allocated. Then Scanner_GetLastImageData
        /// fills them, and each buffer is converted into an ImageFromScanner. Either phase failing
        /// throws, and the second call is never made if the first fails.
        /// </summary>
        public ScannerImages GetLastScannerImages()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // Both length holders start at 0 and are overwritten by the size query; their values
            // after that call decide the buffer sizes below.
            uint val1 = 0;
            var imageLenAPtr = new TPointer<uint>(val1);

            uint val2 = 0;
            var imageLenBPtr = new TPointer<uint>(val2);

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_GetLastImageDataSize(this.DeviceID, imageLenAPtr.DataPtr, imageLenBPtr.DataPtr);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }

            // Parse structs sizes
            uint lengthImageA = imageLenAPtr.AsManaged();
            uint lengthImageB = imageLenBPtr.AsManaged();
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("lengthImageA:{0} lengthImageB:{1}", lengthImageA, lengthImageB));

            // Create data holders
            var imageAPtr = new ImageFromScannerStructPointer((int)lengthImageA);
            var imageBPtr = new ImageFromScannerStructPointer((int)lengthImageB);

            // PInvoke to Chameleon API
            result = (CuResult)ChameleonNative.Scanner_GetLastImageData(this.DeviceID, imageAPtr.DataPtr, imageBPtr.DataPtr);
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }

            // Parse structs to usable outputs
            ImageFromScanner imageA = new ImageFromScanner();
            ImageFromScanner imageB = new ImageFromScanner();

            var imageAAStruc = imageAPtr.AsManaged();
            var imageBAStruc = imageBPtr.AsManaged();

            // Each native struct is mapped into its managed image only after the data call
            // succeeded.
            imageA.FillWithStructEquivalent(imageAAStruc);
            imageB.FillWithStructEquivalent(imageBAStruc);

            // Constructor order is image A first, then image B, matching the order the native
            // calls used for their two pointers.
            var value = new ScannerImages(imageA, imageB);

            // Handle returnings
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;
        }

        /// <summary>
        /// Sends the parameters struct to Scanner_CheckParameters without starting a scan. Nothing
        /// is returned, so a nonzero code thrown as ChameleonException is the only feedback a
        /// caller gets.
        /// </summary>
        public void CheckParameter(ScanParameters currentParameters)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<currentParameters>:{0}", currentParameters));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            var pointerInputStruct = currentParameters.Pointer;

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_CheckParameters(this.DeviceID, pointerInputStruct.DataPtr);

            // Handle returnings
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// NativeGetT&lt;uint&gt; allocates a uint holder, calls the native getter with the device
        /// id, and returns the code and the read value; the value is returned only when the code is
        /// zero.
        /// </summary>
        public uint GetScanCounter()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            var (result, value) = chbase.NativeGetT<uint>(ChameleonNative.Scanner_GetScanCounter);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value:{0}", value));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;
        }

        /// <summary>
        /// The enum value is narrowed to a byte because that is the width the native
        /// Scanner_MoveForm argument takes.
        /// </summary>
        public void MoveForm(FormMovement movement)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<movement>:{0}", movement));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            byte movementPtr = (byte)movement;

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_MoveForm(this.DeviceID, movementPtr);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Allocates a 512-unit StringPointer and passes its Length as the size the native call may
        /// fill, plus a zero-initialized holder named bytesRead. The returned string is taken from
        /// the buffer with AsManagedString.
        /// </summary>
        public string GetMICRData_CMC7()
        {
            Int32 bufferSizeC = 512;

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // Data holders
            string value = null;

            // Create data holders
            var stringPtr = new StringPointer((ulong)bufferSizeC);

            uint val1 = 0;
            var bytesReadPtr = new TPointer<uint>(val1);

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_GetMICRData_CMC7(this.DeviceID, stringPtr.DataPtr, (uint)stringPtr.Length, bytesReadPtr.DataPtr);
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }

            // Parse result to usable output
            value = stringPtr.AsManagedString();

            // Handle returnings
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value:{0}", value));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;
        }

        /// <summary>
        /// Same pattern as GetStatus: NativeGetParameters maps the native ultrasonic struct into an
        /// UltrasonicParameter through the helper.
        /// </summary>
        public UltrasonicParameter GetUltrasonicParameters()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            var (result, value) = chbase.NativeGetParameters<UltrasonicParameter, UltrasonicParametersStruct>(ChameleonNative.Scanner_GetUltrasonicParameters);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value:{0}", value));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;
        }

        /// <summary>
        /// NativeSetterStruct is given the managed object and the struct type it maps to; it
        /// returns a CuResult directly, which is why no cast appears here unlike the direct
        /// ChameleonNative calls.
        /// </summary>
        public void SetUltrasonicParameters(UltrasonicParameter ultrasonicParameters)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<ultrasonicParameters>:{0}", ultrasonicParameters));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = chbase.NativeSetterStruct<UltrasonicParametersStruct>(ChameleonNative.Scanner_SetUltrasonicParameters, ultrasonicParameters);

            // Handle returnings
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Same setter path as SetUltrasonicParameters: the LedBarSetting is turned into a
        /// LedBarSettingStruct by NativeSetterStruct and sent with Scanner_SetLedBar.
        /// </summary>
        public void SetLedBar(LedBarSetting ledBarSetting)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<ledBarSetting>:{0}", ledBarSetting));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = chbase.NativeSetterStruct<LedBarSettingStruct>(ChameleonNative.Scanner_SetLedBar, ledBarSetting);

            // Handle returnings
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Single native call with only the device id; there is no output, so success is the
        /// absence of an exception.
        /// </summary>
        public void Calibrate()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_Calibrate(this.DeviceID);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// movement is narrowed to a byte as in MoveForm, and timeOut is forwarded unchanged; its
        /// unit is whatever Scanner_Disengage expects.
        /// </summary>
        public void Disengage(FormMovement movement, UInt32 timeOut)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<movement>:{0}", movement));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<timeOut>:{0}", timeOut));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_Disengage(this.DeviceID, (byte)movement, timeOut);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// The byte is passed as is, so the full range 0 to 255 reaches the native call; no local
        /// range check is made.
        /// </summary>
        public void SetBWThreshold(byte bwThreshold)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<bwThreshold>:{0}", bwThreshold));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_SetBWThreshold(this.DeviceID, bwThreshold);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Reads the threshold back through NativeGetT&lt;byte&gt;, so the value is returned in the
        /// same byte width that SetBWThreshold sends.
        /// </summary>
        public byte GetBWThreshold()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            var (result, value) = chbase.NativeGetT<byte>(ChameleonNative.Scanner_GetBWThreshold);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value:{0}", value));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;
        }

        /// <summary>
        /// Maps the CropParameter into a CropParametersStruct through NativeSetterStruct before
        /// calling Scanner_SetCropParameters.
        /// </summary>
        public void SetCropParameter(CropParameter cropParameter)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<cropParameter>:{0}", cropParameter));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = chbase.NativeSetterStruct<CropParametersStruct>(ChameleonNative.Scanner_SetCropParameters, cropParameter);

            // Handle returnings
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Counterpart of SetCropParameter: NativeGetParameters reads the native struct and fills a
        /// CropParameter.
        /// </summary>
        public CropParameter GetCropParameters()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            var (result, value) = chbase.NativeGetParameters<CropParameter, CropParametersStruct>(ChameleonNative.Scanner_GetCropParameters);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value:{0}", value));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;
        }

        /// <summary>
        /// Same helper path as GetStatus, mapping the native capabilities struct into a
        /// ScannerCapabilities that is logged on its own line.
        /// </summary>
        public ScannerCapabilities GetScanCapabilities()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            var (result, value) = chbase.NativeGetParameters<ScannerCapabilities, ScannerCapabilitiesStruct>(ChameleonNative.Scanner_GetCapabilities);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value:\n{0}", value));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;
        }

        /// <summary>
        /// Single native call with the device id; it has no output, so success is reported only by
        /// returning without an exception.
        /// </summary>
        public void ClearImagesData()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_ClearImagesData(this.DeviceID);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Reads one uint through NativeGetT&lt;uint&gt;, the same way as GetScanCounter.
        /// </summary>
        public uint GetVoidPrintedPaperLen()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            var (result, value) = chbase.NativeGetT<uint>(ChameleonNative.Scanner_GetVoidPrintedPaperLen);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value:{0}", value));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;
        }

        /// <summary>
        /// Passes the unmanaged buffer behind voidData.VoidDataPtr together with
        /// voidData.BufferSize, so the size sent comes from VoidData rather than being computed
        /// here. movementAfterVoid is narrowed to a byte, and the last native argument is always
        /// the constant 0. voidData itself is not written to the log.
        /// </summary>
        public void VoidTicket(VoidData voidData, uint yMovementDot, FormStanding movementAfterVoid, uint printDensity)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<yMovementDot>:{0}", yMovementDot));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<movementAfterVoid>:{0}", movementAfterVoid));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<printDensity>:{0}", printDensity));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            var dataStrucPtr = voidData.VoidDataPtr;

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_VoidTicket(this.DeviceID, dataStrucPtr.DataPtr, voidData.BufferSize, yMovementDot, (byte)movementAfterVoid, printDensity, 0);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Both margins are bytes passed straight to the native call in left-then-right order; no
        /// local limits are applied.
        /// </summary>
        public void SetRejectMargins(byte rejectMarginL, byte rejectMarginR)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<rejectMarginL>:{0}", rejectMarginL));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<rejectMarginR>:{0}", rejectMarginR));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_SetRejectMargins(this.DeviceID, rejectMarginL, rejectMarginR);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// parameterId selects the non-volatile slot and value is the 32-bit content; both are
        /// forwarded unchanged to Scanner_SetNVParameter.
        /// </summary>
        public void SetNVParameter(UInt16 parameterId, UInt32 value)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<parameterId>:{0}", parameterId));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<value>:{0}", value));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_SetNVParameter(this.DeviceID, parameterId, value);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// NativeGetTWithParam passes parameterId alongside the device id and returns the code with
        /// the uint read back, so the same id used with SetNVParameter addresses the same slot.
        /// </summary>
        public uint GetNVParameter(UInt16 parameterId)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<parameterId>:{0}", parameterId));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // PInvoke to Chameleon API
            var (result, value) = chbase.NativeGetTWithParam<UInt32>(ChameleonNative.Scanner_GetNVParameter, parameterId);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value:{0}", value));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;
        }

        /// <summary>
        /// Same flow as GetMICRData_CMC7 but with a 16-unit buffer, so the serial number returned
        /// is limited to what fits in that buffer as read by AsManagedString.
        /// </summary>
        public string GetSerialNumber()
        {
            Int32 bufferSizeC = 16;

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // Data holders
            string value = null;

            // Create data holders
            var stringPtr = new StringPointer((ulong)bufferSizeC);

            uint val1 = 0;
            var bytesReadPtr = new TPointer<uint>(val1);

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_GetSerialNumber(this.DeviceID, stringPtr.DataPtr, (uint)stringPtr.Length, bytesReadPtr.DataPtr);
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }

            // Parse result to usable output
            value = stringPtr.AsManagedString();

            // Handle returnings
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->value:{0}", value));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;
        }

        /// <summary>
        /// Copies the caller's bytes into a BytesArrayPointer and sends them with buffer.Length as
        /// the count. A null buffer fails before any native call, and an empty array sends a count
        /// of 0.
        /// </summary>
        public void WriteDirect(byte[] buffer)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            var dataStrucPtr = new BytesArrayPointer(buffer);

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_WriteDirect(this.DeviceID, dataStrucPtr.DataPtr, (uint)buffer.Length);

            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// Allocates a bufferSize-byte holder and calls Scanner_ReadDirect with a zero-initialized
        /// read-count holder and the timeout. It then returns only the first readedC bytes. For
        /// example, with a bufferSize of 64 and 10 bytes reported, a 10-byte array comes back.
        /// </summary>
        public byte[] ReadDirect(uint bufferSize, uint timeout)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<bufferSize>:{0}", bufferSize));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<timeout>:{0}", timeout));
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("<Device Id>:{0}", String.Format("0x{0:X8}", this.DeviceID)));

            // bufferSize is cast to int for the holder constructor; in the default unchecked
            // context values above int.MaxValue would wrap to negative.
            var dataStrucPtr = new BytesArrayPointer((int)bufferSize);

            uint val1 = 0;
            var readed = new TPointer<uint>(val1);

            // PInvoke to Chameleon API
            CuResult result = (CuResult)ChameleonNative.Scanner_ReadDirect(this.DeviceID, dataStrucPtr.DataPtr, bufferSize, readed.DataPtr, timeout);
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, String.Format("->result:{0}", result));
                throw new ChameleonException(result);
            }

            // Parse result to usable output
            var value = dataStrucPtr.AsManaged();

            // The count reported by the native call decides the output length, not bufferSize, so
            // trailing unused bytes of the holder are dropped.
            UInt32 readedC = readed.AsManaged();
            byte[] valueOutput = new byte[readedC];

            // Array.Copy throws ArgumentException if readedC exceeds the length of the copied-out
            // array, so a reported count larger than the holder surfaces as an exception rather
            // than extra bytes.
            Array.Copy(value, 0, valueOutput, 0, readedC);

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, String.Format("->result:{0}", result));

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return valueOutput;
        }

        /// <summary>
        /// Delegates to the stored ScannerDevice, which cannot be null here because the constructor
        /// already dereferenced it.
        /// </summary>
        public override string ToString()
        {
            return this.ScannerDeviceData.ToString();
        }

    }
}
