/*
 * Drives a continuous scanner loop for one device through native ScannerLoop calls, and turns the
 * native callbacks into three abstract methods that a subclass implements. StartLoop passes the
 * paper, scan and status delegates to the native start call. In each callback, raw pointers are
 * converted into managed objects, the subclass decides, and its answer is written back through the
 * out pointer. MoveAfterScan, VoidAfterScan, GetMICRData_CMC7AfterScan and StopLoop act on the
 * same DeviceID, while the static Get and SetLoopParameters take no device. The public operations
 * and the callbacks log entry, arguments, result and exit.
 */
using Custom.ChameleonCSharpWrapperE.Internal.Log;
using Custom.ChameleonCSharpWrapperE.Native;
using System;
using System.Runtime.InteropServices;

using ChameleonCSharpWrapper.Internal;

namespace ChameleonCSharpWrapper
{
    [Obsolete("This class is deprecated, please use Custom.ChameleonCSharpWrapperE.LoopHandler instead.")]
    public abstract class LoopHandler
    {
        /// <summary>
        /// Fixed at construction; every instance call and every callback log line uses this value.
        /// </summary>
        public uint DeviceID { get; private set; }

        /// <summary>
        /// The three delegates are created once and kept in these properties. StartLoop therefore
        /// hands the native side these same instances, and they stay reachable for the garbage
        /// collector as long as this object is.
        /// </summary>
        private StatusCallback LoopStatusCallback { get; set; }
        private PaperCallback LooopPaperCallback { get; set; }
        private ScanCallback LoopScanCallback { get; set; }

        public LoopHandler(uint deviceID)
        {
            DeviceID = deviceID;
            LoopStatusCallback = OnStatusCallback;
            LooopPaperCallback = OnPaperCallback;
            LoopScanCallback = OnScanCallback;
        }

        /// <summary>
        /// Native status callback: copies the struct behind device_status into a CHDeviceHwStatus,
        /// passes it to OnStatusChange, then returns Success.
        /// </summary>
        private int OnStatusCallback(uint deviceID, IntPtr device_status)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            // Logs this instance's DeviceID rather than the deviceID argument, formatted as eight
            // hex digits, so 26 shows as 0x0000001A.
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO,
                $"<Device Id>:{string.Format("0x{0:X8}", DeviceID)}");

            CHDeviceHwStatus hardwareStatus = PointerToInstance<CHDeviceHwStatus, sCHDeviceHwStatus>(device_status);

            OnStatusChange(hardwareStatus);

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return (int)CuResult.Success;
        }

        private int OnPaperCallback(uint deviceId, IntPtr paper_status, IntPtr scan_mode)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO,
                $"<Device Id>:{string.Format("0x{0:X8}", DeviceID)}");

            // The paper status arrives as a pointer to a uint. Its value is read and cast to
            // eCHPaperStatus without range checking, so undefined values reach OnPaperChange as
            // plain numbers.
            uint value = (uint)Marshal.PtrToStructure(paper_status, typeof(uint));

            eCHPaperStatus paperStatus = (eCHPaperStatus)value;

            eCHScanMode result = OnPaperChange(paperStatus);

            uint resulting = (uint)result;

            // The scan mode chosen by the subclass goes back to the native caller as a uint
            // written into the memory scan_mode points to.
            TypeUtils.CopyTToPointer<uint>(scan_mode, resulting);

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return (int)CuResult.Success;
        }

        private int OnScanCallback(uint deviceId, IntPtr harware_status, uint result_code, IntPtr move_after_scan)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO,
                $"<Device Id>:{string.Format("0x{0:X8}", DeviceID)}");

            // result_code is the native result of the scan, reinterpreted as CuResult before the
            // subclass sees it.
            CuResult result = (CuResult)result_code;

            CHDeviceHwStatus hardwareStatus = PointerToInstance<CHDeviceHwStatus, sCHDeviceHwStatus>(harware_status);

            uint result_after_scan = (uint)OnScanChange(result, hardwareStatus);

            // The move mode returned by OnScanChange is written as a uint through move_after_scan;
            // this is how the native side receives the subclass's decision.
            TypeUtils.CopyTToPointer<uint>(move_after_scan, result_after_scan);

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
            return (int)CuResult.Success;
        }

        /// <summary>
        /// Implemented by the subclass and invoked from the callbacks above. The return values of
        /// the last two decide the scan mode and the move after scan.
        /// </summary>
        public abstract void OnStatusChange(CHDeviceHwStatus hardwareStatus);
        public abstract eCHScanMode OnPaperChange(eCHPaperStatus paperStatus);
        public abstract eCHMoveMode OnScanChange(CuResult returnCode, CHDeviceHwStatus hardwareStatus);


        [Obsolete("GetLoopParameters is deprecated, please use GetLoopParametersE instead.")]
        public static Maybe<CHLoopParams> GetLoopParameters()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

            // Starts from an empty struct pointer that ScannerLoop_Param_get fills in; nothing is
            // read from it unless the call reports Success.
            TypeUtils.TPointer<_sCHLoopParams> ptr = BaseChameleonInputOutput<_sCHLoopParams>.EmptyStructEquivalentPtr();

            CuResult result = (CuResult)ChameleonNative.ScannerLoop_Param_get(ptr.DataPtr);

            if (result != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
                // On failure the Maybe carries the error code and a null value, so reading Data on
                // it throws.
                return new Maybe<CHLoopParams>(result, null);
            }

            CHLoopParams chLoopData = new CHLoopParams();

            // The struct read from the pointer is handed to CHLoopParams, which takes its values
            // from it through FillWithStructEquivalent.
            chLoopData.FillWithStructEquivalent(ptr.AsManaged());

            Maybe<CHLoopParams> toReturn = new Maybe<CHLoopParams>( result, chLoopData );


            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{toReturn.Result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:\n{toReturn.Value}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return toReturn;
        }

        [Obsolete("SetLoopParameters is deprecated, please use SetLoopParametersE instead.")]
        public static CuResult SetLoopParameters(CHLoopParams loopParameters)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<loopParameters>:{loopParameters}");

            // Pointer calls ToStructEquivalent, so CHLoopParams must override it or this line
            // throws NotSupportedException. A null loopParameters throws NullReferenceException
            // here, after the log line.
            TypeUtils.TPointer<_sCHLoopParams> ptr = loopParameters.Pointer;

            CuResult result = (CuResult)ChameleonNative.ScannerLoop_Param_set(ptr.DataPtr);

            if (result != CuResult.Success)
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            else
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return result;
        }

        [Obsolete("StartLoop is deprecated, please use StartLoopE instead.")]
        public CuResult StartLoop(ScanParameters parameters)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<parameters>:{parameters}");

            TypeUtils.TPointer<ScanParametersStruct> ptr = parameters.Pointer;

            // The delegate instances created in the constructor are passed for paper, scan and
            // status events, in that order.
            CuResult result = (CuResult)ChameleonNative.ScannerLoop_Start(DeviceID, ptr.DataPtr, LooopPaperCallback, LoopScanCallback, LoopStatusCallback);

            if (result != CuResult.Success)
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            else
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return result;
        }

        [Obsolete("MoveAfterScan is deprecated, please use MoveAfterScanE instead.")]
        public CuResult MoveAfterScan(eCHMoveMode moveMode)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<moveMode>:{moveMode}");

            // The move mode enum is passed as its uint value.
            CuResult result = (CuResult)ChameleonNative.ScannerLoop_MoveAfterScan(DeviceID, (uint)moveMode);

            if (result != CuResult.Success)
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            else
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return result;
        }

        [Obsolete("StopLoop is deprecated, please use StopLoopE instead.")]
        public CuResult StopLoop()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

            CuResult result = (CuResult)ChameleonNative.ScannerLoop_Stop(DeviceID);

            if (result != CuResult.Success)
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            else
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return result;
        }

        [Obsolete("VoidAfterScan is deprecated, please use VoidAfterScanE instead.")]
        public CuResult VoidAfterScan(VoidData voidData, uint yMovementDot, FormStanding movementAfterVoid, uint printDensity)
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<yMovementDot>:{yMovementDot}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<movementAfterVoid>:{movementAfterVoid}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<printDensity>:{printDensity}");

            TypeUtils.BytesArrayPointer voidData_ptr = voidData.VoidDataPtr;

            // The void buffer and its BufferSize come from voidData, and movementAfterVoid is
            // narrowed to a byte for the native call.
            CuResult result = (CuResult)ChameleonNative.ScannerLoop_VoidAfterScan(DeviceID, voidData_ptr.DataPtr, voidData.BufferSize, yMovementDot, (byte)movementAfterVoid, printDensity, 0);

            if (result != CuResult.Success)
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
            else
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return result;
        }

        public Maybe<string> GetMICRData_CMC7AfterScan()
        {
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

            // A StringPointer constructed with 512 receives the CMC7 text, and its Length is
            // passed to the native call as the capacity.
            int length = 512;

            TypeUtils.StringPointer buffer_ptr = new TypeUtils.StringPointer((uint)length);

            uint o = 0;
            TypeUtils.TPointer<uint> datasize = new TypeUtils.TPointer<uint>(o);

            CuResult result = (CuResult)ChameleonNative.ScannerLoop_GetMICRDataCMC7AfterScan(DeviceID, buffer_ptr.DataPtr, (uint)buffer_ptr.Length, datasize.DataPtr);

            if (result != CuResult.Success)
            {
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
                Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

                return new Maybe<string>(result, null);
            }

            // The buffer is converted to a managed string only after Success; on failure the Maybe
            // holds null.
            string buffer = buffer_ptr.AsManagedString();

            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{buffer}");
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

            return new Maybe<string>(result,buffer);
        }

        /// <summary>
        /// Generic bridge from a native pointer to a wrapper. It needs a parameterless constructor,
        /// copies the struct with Marshal.PtrToStructure, and lets the wrapper fill itself from it.
        /// The wrapper type must therefore override FillWithStructEquivalent, or this throws
        /// NotSupportedException.
        /// </summary>
        private static UserType PointerToInstance<UserType, StructEquivalent>(IntPtr pointer)
            where UserType : BaseChameleonInputOutput<StructEquivalent>, new()
        {
            UserType toBuild = new UserType();

            StructEquivalent se = (StructEquivalent)Marshal.PtrToStructure(pointer, typeof(StructEquivalent));

            toBuild.FillWithStructEquivalent(se);

            return toBuild;
        }
    }
}
