/*
 * Drives a native scanner loop for one device and turns its native callbacks into abstract methods
 * that a subclass implements. StartLoop passes the scan parameters and three delegates to
 * ScannerLoop_Start. The native side then calls the private callbacks, which read the pointed-to
 * data, ask the subclass for a decision and write that decision back through an output pointer.
 * The other instance methods send follow-up commands for the same DeviceID, and the static pair
 * gets and sets the loop parameters. Any non-zero native result is logged and thrown as a
 * ChameleonException.
 */
namespace Custom.ChameleonCSharpWrapperE
{
    using Custom.ChameleonCSharpWrapperE.Internal;
    using Custom.ChameleonCSharpWrapperE.Internal.Log;
    using Custom.ChameleonCSharpWrapperE.Native;
    using System;
    using System.Runtime.InteropServices;

    public abstract class LoopHandler
    {
        public uint DeviceID { get; private set; }
        /// <summary>
        /// The delegates are held in properties so they stay referenced by this object while native
        /// code may still call them; a delegate created only for the call could be collected by the
        /// garbage collector.
        /// </summary>
        private Custom.ChameleonCSharpWrapperE.Native.StatusCallback LoopStatusCallback { get; set; }
        private Custom.ChameleonCSharpWrapperE.Native.PaperCallback LooopPaperCallback { get; set; }
        private Custom.ChameleonCSharpWrapperE.Native.ScanCallback LoopScanCallback { get; set; }

        /// <summary>
        /// Creates the three delegates once, so every StartLoop call passes the same instances.
        /// </summary>
        public LoopHandler(uint deviceID)
        {
            DeviceID = deviceID;
            LoopStatusCallback = OnStatusCallback;
            LooopPaperCallback = OnPaperCallback;
            LoopScanCallback = OnScanCallback;
        }

        public abstract void OnStatusChange(CHDeviceHwStatus hardwareStatus);

        /// <summary>
        /// The returned scan mode is written back through the native caller's scan_mode pointer.
        /// </summary>
        public abstract eCHScanMode OnPaperChange(eCHPaperStatus paperStatus);

        /// <summary>
        /// The returned move mode is written back through the native caller's move_after_scan
        /// pointer.
        /// </summary>
        public abstract eCHMoveMode OnScanChange(CuResult returnCode, CHDeviceHwStatus hardwareStatus);

        /// <summary>
        /// Logs the stored DeviceID, not the deviceID argument, then marshals the status struct
        /// into a CHDeviceHwStatus and hands it to OnStatusChange; it returns 0 to the native
        /// caller.
        /// </summary>
        private int OnStatusCallback(uint deviceID, IntPtr device_status)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            // X8 pads the ID to eight uppercase hex digits; for example, 26 becomes 0x0000001A.
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:{string.Format("0x{0:X8}", DeviceID)}");
            CHDeviceHwStatus hardwareStatus = PointerToInstance<CHDeviceHwStatus, sCHDeviceHwStatus>(device_status);
            OnStatusChange(hardwareStatus);
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return 0;
        }

        private int OnPaperCallback(uint deviceId, IntPtr paper_status, IntPtr scan_mode)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:{string.Format("0x{0:X8}", DeviceID)}");
            // paper_status points to a single uint, and any value is cast to eCHPaperStatus.
            uint ecPaperStatus = (uint)Marshal.PtrToStructure(paper_status, typeof(uint));
            eCHScanMode ecScanMode = OnPaperChange((eCHPaperStatus)ecPaperStatus);
            uint uiECScanMode = (uint)ecScanMode;
            // The decision goes back through scan_mode, an output pointer that belongs to the
            // native caller, rather than through the return value, which stays 0.
            TypeUtils.CopyTToPointer<uint>(scan_mode, uiECScanMode);
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return 0;
        }

        private int OnScanCallback(uint deviceId, IntPtr harware_status, uint result_code, IntPtr move_after_scan)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:{string.Format("0x{0:X8}", DeviceID)}");
            // result_code arrives as a raw uint, and any value is cast to CuResult.
            CuResult resultCode = (CuResult)result_code;
            CHDeviceHwStatus hardwareStatus = PointerToInstance<CHDeviceHwStatus, sCHDeviceHwStatus>(harware_status);
            uint uiMoveMode = (uint)OnScanChange(resultCode, hardwareStatus);
            TypeUtils.CopyTToPointer<uint>(move_after_scan, uiMoveMode);
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return 0;
        }

        public static CHLoopParams GetLoopParameters()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            // Creates an empty struct wrapper whose DataPtr the native getter writes into; its
            // contents are read only when the result is zero.
            TypeUtils.TPointer<_sCHLoopParams> loopParameters = BaseChameleonInputOutput<_sCHLoopParams>.EmptyStructEquivalentPtr();
            CuResult result = (CuResult)ChameleonNative.ScannerLoop_Param_get(loopParameters.DataPtr);
            // Any non-zero code counts as an error; this method logs End before it throws.
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
                throw new ChameleonException(result);
            }
            // CHLoopParams turns the filled struct into properties; it needs its own
            // FillWithStructEquivalent, because the base version throws NotSupportedException.
            CHLoopParams value = new();
            value.FillWithStructEquivalent(loopParameters.AsManaged());
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:\n{value}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;
        }

        public static void SetLoopParameters(CHLoopParams loopParameters)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<loopParameters>:{loopParameters}");
            // Reading Pointer builds a fresh struct from the current property values of
            // loopParameters.
            TypeUtils.TPointer<_sCHLoopParams> loopParametersPtr = loopParameters.Pointer;
            CuResult result = (CuResult)ChameleonNative.ScannerLoop_Param_set(loopParametersPtr.DataPtr);
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        public void StartLoop(ScanParameters parameters)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<parameters>:{parameters}");
            TypeUtils.TPointer<ScanParametersStruct> parametersPtr = parameters.Pointer;
            // Passes the delegates held by this instance, so the handler must stay reachable while
            // the loop can still call back.
            CuResult result = (CuResult)ChameleonNative.ScannerLoop_Start(DeviceID, parametersPtr.DataPtr, LooopPaperCallback, LoopScanCallback, LoopStatusCallback);
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        public void MoveAfterScan(eCHMoveMode moveMode)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<moveMode>:{moveMode}");
            // The move mode is sent as its uint value for this handler's DeviceID.
            CuResult result = (CuResult)ChameleonNative.ScannerLoop_MoveAfterScan(DeviceID, (uint)moveMode);
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        public void StopLoop()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            CuResult result = (CuResult)ChameleonNative.ScannerLoop_Stop(DeviceID);
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        /// <summary>
        /// yMovementDot and printDensity pass through unchanged, movementAfterVoid is narrowed to a
        /// byte, and the last native argument is always 0.
        /// </summary>
        public void VoidAfterScan(VoidData voidData, uint yMovementDot, FormStanding movementAfterVoid, uint printDensity)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<yMovementDot>:{yMovementDot}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<movementAfterVoid>:{movementAfterVoid}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<printDensity>:{printDensity}");
            TypeUtils.BytesArrayPointer voidDataPtr = voidData.VoidDataPtr;
            CuResult result = (CuResult)ChameleonNative.ScannerLoop_VoidAfterScan(DeviceID, voidDataPtr.DataPtr, voidData.BufferSize, yMovementDot, (byte)movementAfterVoid, printDensity, 0);
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
                throw new ChameleonException(result);
            }
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
        }

        public string GetMICRData_CMC7AfterScan()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            // Asks for a string buffer of size 512 and passes micr.Length as the capacity that the
            // native call may fill.
            int micBuffLength = 512;
            TypeUtils.StringPointer micr = new((uint)micBuffLength);
            uint error = 0;
            TypeUtils.TPointer<uint> errorPtr = new(error);
            CuResult result = (CuResult)ChameleonNative.ScannerLoop_GetMICRDataCMC7AfterScan(DeviceID, micr.DataPtr, (uint)micr.Length, errorPtr.DataPtr);
            if (result != 0)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
                throw new ChameleonException(result);
            }
            // The string is read only after a zero result.
            string value = micr.AsManagedString();
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{value}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return value;
        }

        /// <summary>
        /// Builds a UserType with its parameterless constructor, copies the native struct at
        /// pointer into a managed StructEquivalent and loads it with FillWithStructEquivalent, so
        /// UserType must override that method.
        /// </summary>
        private static UserType PointerToInstance<UserType, StructEquivalent>(IntPtr pointer)
            where UserType : BaseChameleonInputOutput<StructEquivalent>, new()
        {
            UserType value = new();
            StructEquivalent structEquivalent = (StructEquivalent)Marshal.PtrToStructure(pointer, typeof(StructEquivalent));
            value.FillWithStructEquivalent(structEquivalent);
            return value;
        }
    }
}
