/*
 * Wraps one scanner device, identified by a numeric id, as an object whose methods each forward
 * one operation to static functions of the native binding class and cast the integer those
 * functions return to CuResult. Simple commands pass the id and scalar arguments straight through.
 * Reads take one of two paths: the shared chbase helper, built once in the constructor with the
 * same id, turns a native getter into a Maybe carrying both a result and a value; otherwise the
 * method allocates pointer wrappers, lets the native call fill them, and copies their contents
 * into managed objects. The only state that changes after construction is IsConnected, which
 * Connect and Disconnect update, and only on success. Each device method writes entry, result and
 * exit lines through the shared Log class, and most of them send non-OK results to the error
 * level.
 */
using System;
using ChameleonCSharpWrapper.Internal;
using ChameleonCSharpWrapper.Internal.TypeUtils;
using Custom.ChameleonCSharpWrapperE.Internal.Log;

namespace ChameleonCSharpWrapper {
	/// <summary>
	/// Construction makes no native call, so all device work happens inside the methods. None of
	/// the methods check IsConnected before calling the native side, so the caller decides the
	/// order in which connect, scan and read calls happen.
	/// </summary>
	[Obsolete("This class is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice instead.")]
	public class ChameleonDevice {
		/// <summary>
		/// Copied from the descriptor at construction and passed as the first argument of each
		/// direct native call. It is logged as eight hex digits, so id 42 appears as 0x0000002A.
		/// </summary>
		public uint DeviceID { get; private set; }
		/// <summary>
		/// Starts false and changes only when Connect or Disconnect gets OK; a failed call leaves
		/// the previous value in place. The setter is private and nothing else here assigns it, so
		/// the flag records the last successful request. IsOnline queries the device separately and
		/// never touches this flag.
		/// </summary>
		public bool IsConnected { get; private set; } = false;
		/// <summary>
		/// Kept whole so ToString can describe the device; the id inside it equals DeviceID,
		/// because both are taken from the same object in the constructor.
		/// </summary>
		public ScannerDevice ScannerDeviceData { get; private set; }
		/// <summary>
		/// Helper used by the getter and struct-setter methods, so those methods pass only the
		/// native function and, where needed, a size, parameter id or settings object. The null
		/// initializer is replaced in the constructor, so every method can use it without a null
		/// check.
		/// </summary>
		private ChameleonBase chbase = null;

		/// <summary>
		/// DeviceID is assigned first and chbase is then built from the descriptor's DeviceId
		/// directly; both receive the same value, so the device id used by the helper and by the
		/// direct native calls always matches.
		/// </summary>
		public ChameleonDevice(ScannerDevice scannerDeviceData) {
			DeviceID = scannerDeviceData.DeviceId;
			chbase = new ChameleonBase(scannerDeviceData.DeviceId);
			ScannerDeviceData = scannerDeviceData;
		}

		/// <summary>
		/// The path is passed unchanged and the flag is passed as a uint, since Convert.ToUInt32
		/// maps true to 1 and false to 0. The native integer is cast straight to CuResult and
		/// returned, so a code the enum does not name still comes back to the caller as its number.
		/// </summary>
		[Obsolete("UpdateFirmware is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.UpdateFirmware instead.")]
		public CuResult UpdateFirmware(string firmwarePath, bool checkValidity = true) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<firmwarePath>:{firmwarePath}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<checkValidity>:{checkValidity}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.UpdateFirmware(DeviceID, firmwarePath, Convert.ToUInt32(checkValidity));

			if (result != CuResult.OK)
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
			else
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// Delegates buffer handling to chbase.NativeGetString, handing it the native getter and
		/// stringLength (512 by default). The returned Maybe is passed back unchanged, and its
		/// Value is written to the log only when Result is OK.
		/// </summary>
		[Obsolete("GetFirmwareRelease is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.GetFirmwareRelease instead.")]
		public Maybe<string> GetFirmwareRelease(ulong stringLength = 512) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<stringLength>:{stringLength}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			Maybe<string> result = chbase.NativeGetString(Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.GetFirmwareRelease, stringLength);

			if (result.Result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			} else {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{result.Value}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			}

			return result;
		}

		/// <summary>
		/// Same path as GetFirmwareRelease, differing only in the native getter handed to chbase;
		/// stringLength likewise defaults to 512.
		/// </summary>
		[Obsolete("GetHardwareRelease is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.GetHardwareRelease instead.")]
		public Maybe<string> GetHardwareRelease(ulong stringLength = 512) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<stringLength>:{stringLength}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			Maybe<string> result = chbase.NativeGetString(Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.GetHardwareRelease, stringLength);

			if (result.Result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			} else {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{result.Value}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			}

			return result;
		}

		/// <summary>
		/// Same path again for the model text. Result and value are logged by string concatenation
		/// here, which gives the same text as the interpolated form used in the sibling methods.
		/// </summary>
		[Obsolete("GetModelRelease is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.GetModelRelease instead.")]
		public Maybe<string> GetModelRelease(ulong stringLength = 512) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<stringLength>:{stringLength}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			Maybe<string> result = chbase.NativeGetString(Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.GetModelRelease, stringLength);

			if (result.Result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, "->result:" + result.Result);
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			} else {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, "->result:" + result.Result);
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, "->value:" + result.Value);
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			}

			return result;
		}

		/// <summary>
		/// A single native command that takes only the id. No local state changes, so IsConnected
		/// keeps whatever value it had before the reset.
		/// </summary>
		[Obsolete("HardwareReset is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.HardwareReset instead.")]
		public CuResult HardwareReset() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.HardwareReset(DeviceID);

			if (result != CuResult.OK)
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
			else
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// Same pattern as HardwareReset but through its own native entry point; it also leaves
		/// IsConnected unchanged.
		/// </summary>
		[Obsolete("HardwareResetRT is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.HardwareResetRT instead.")]
		public CuResult HardwareResetRT() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.HardwareResetRT(DeviceID);

			if (result != CuResult.OK)
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
			else
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// Returns the raw result and sets IsConnected only on OK. Calling it twice performs two
		/// native connects, because the flag is never consulted before the call.
		/// </summary>
		[Obsolete("Connect is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.Connect instead.")]
		public CuResult Connect() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_Connect(DeviceID);

			if (result == CuResult.OK) {
				IsConnected = true;
			}

			if (result != CuResult.OK)
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
			else
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// Mirror of Connect: IsConnected is cleared only on OK, so after a failed disconnect the
		/// object still reports itself as connected.
		/// </summary>
		[Obsolete("Disconnect is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.Disconnect instead.")]
		public CuResult Disconnect() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_Disconnect(DeviceID);

			if (result == CuResult.OK) {
				IsConnected = false;
			}

			if (result != CuResult.OK)
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
			else
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// chbase.NativeGetParameters is given the managed ScannerStatus type, its interop struct
		/// ScannerStatusStruct and the native getter, and returns a Maybe whose Value is the
		/// managed form. The value is logged after a newline so its text starts on a fresh line.
		/// </summary>
		[Obsolete("GetStatus is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.GetStatus instead.")]
		public Maybe<ScannerStatus> GetStatus() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			Maybe<ScannerStatus> result = chbase.NativeGetParameters<ScannerStatus, ScannerStatusStruct>(Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_GetStatus);

			if (result.Result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			} else {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:\n{result.Value}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			}

			return result;
		}

		/// <summary>
		/// The native call fills two structs at once, so this method does not use chbase. It
		/// creates an empty pointer for each struct, makes one native call that fills both, then
		/// reads each back with AsManaged and copies it into a new managed object.
		/// </summary>
		[Obsolete("GetStatusEx is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.GetStatusEx instead.")]
		public Maybe<Tuple<ScannerStatus, ScannerStatusExtended>> GetStatusEx() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			TPointer<ScannerStatusStruct> statusPtr = BaseChameleonInputOutput<ScannerStatusStruct>.EmptyStructEquivalentPtr();
			TPointer<ScannerStatusExtendedStruct> statusExPtr = BaseChameleonInputOutput<ScannerStatusExtendedStruct>.EmptyStructEquivalentPtr();

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_GetStatusEx(DeviceID, statusPtr.DataPtr, statusExPtr.DataPtr);

			// On failure the pointers are never read and the Maybe carries a null value. Callers
			// must check Result before touching Value.Item1 or Value.Item2.
			if (result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
				return new Maybe<Tuple<ScannerStatus, ScannerStatusExtended>>(result, null);
			}

			// Each read-back struct is passed by in, which hands FillWithStructEquivalent a
			// read-only reference instead of another copy of the struct. Item1 is the basic status
			// and Item2 the extended one, matching the argument order of the native call.
			var status = statusPtr.AsManaged();
			ScannerStatus scannerStatus = new ScannerStatus();
			scannerStatus.FillWithStructEquivalent(in status);

			var statusEx = statusExPtr.AsManaged();
			ScannerStatusExtended scannerStatusExtended = new ScannerStatusExtended();
			scannerStatusExtended.FillWithStructEquivalent(in statusEx);
			Maybe<Tuple<ScannerStatus, ScannerStatusExtended>> ret = new Maybe<Tuple<ScannerStatus, ScannerStatusExtended>>(result, new Tuple<ScannerStatus, ScannerStatusExtended>(scannerStatus, scannerStatusExtended));

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value ScannerStatus:\n{ret.Value.Item1}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value ScannerStatusExtended:\n{ret.Value.Item2}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

			return ret;
		}

		/// <summary>
		/// Reduces the native result to a bool: OK gives true, and any other code gives false,
		/// including codes unrelated to the device being offline. The specific code is visible only
		/// in the error log line.
		/// </summary>
		[Obsolete("IsOnline is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.IsOnline instead.")]
		public bool IsOnline() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_IsOnline(DeviceID);

			if (result != CuResult.OK)
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
			else
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result == CuResult.OK}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result == CuResult.OK;
		}

		/// <summary>
		/// The parameters travel through their own Pointer wrapper, and two uint values come back
		/// from the device. Both start at 0 and are read only when the call returns OK; they are
		/// returned as Item1 for A and Item2 for B. On any other code, Value is null.
		/// </summary>
		[Obsolete("StartScanner is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.StartScanner instead.")]
		public Maybe<Tuple<uint, uint>> StartScanner(ScanParameters parameters) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<parameters>:\n{parameters}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			var parametersPtr = parameters.Pointer;
			TPointer<uint> imageSizeA = new TPointer<uint>((uint)0);
			TPointer<uint> imageSizeB = new TPointer<uint>((uint)0);

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_StartScan(DeviceID, parametersPtr.DataPtr, imageSizeA.DataPtr, imageSizeB.DataPtr);

			if (result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
				return new Maybe<Tuple<uint, uint>>(result, null);
			}

			Maybe<Tuple<uint, uint>> ret = new Maybe<Tuple<uint, uint>>(result, new Tuple<uint, uint>(imageSizeA.AsManaged(), imageSizeB.AsManaged()));

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value ImageSize A:{ret.Value.Item1}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value ImageSize B:{ret.Value.Item2}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");

			return ret;
		}

		/// <summary>
		/// Two native steps in a fixed order. The first asks for the byte sizes of images A and B;
		/// the second allocates buffers of exactly those sizes and asks for the image data. The
		/// data call depends on the sizes from the first step, so a failure there returns at once
		/// with a null value.
		/// </summary>
		[Obsolete("GetLastScannerImages is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.GetLastScannerImages instead.")]
		public Maybe<ScannerImages> GetLastScannerImages() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			TPointer<uint> imageDataSizeA = new TPointer<uint>(0);
			TPointer<uint> imageDataSizeB = new TPointer<uint>(0);

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_GetLastImageDataSize(DeviceID, imageDataSizeA.DataPtr, imageDataSizeB.DataPtr);

			if (result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
				return new Maybe<ScannerImages>(result, null);
			}

			uint sizeA = imageDataSizeA.AsManaged();
			uint sizeB = imageDataSizeB.AsManaged();

			// The uint sizes are cast to int for the buffer wrappers. Under the default unchecked
			// cast, a size above int.MaxValue turns negative; for example, 2147483648 becomes
			// -2147483648.
			ImageFromScannerStructPointer imagePtr = new ImageFromScannerStructPointer((int)sizeA);
			ImageFromScannerStructPointer imagePtrB = new ImageFromScannerStructPointer((int)sizeB);
			// result is reused for the second call, so the Maybe returned below carries the data
			// call's code rather than the size query's code.
			result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_GetLastImageData(DeviceID, imagePtr.DataPtr, imagePtrB.DataPtr);

			if (result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
				return new Maybe<ScannerImages>(result, null);
			}

			// Both managed images are created empty and filled from the read-back structs.
			// ScannerImages receives them as A then B, matching the order of the pointers passed
			// to the native data call.
			ImageFromScanner imageA = new ImageFromScanner();
			ImageFromScanner imageB = new ImageFromScanner();

			var imageAStruct = imagePtr.AsManaged();
			var imageBStruct = imagePtrB.AsManaged();

			imageA.FillWithStructEquivalent(in imageAStruct);
			imageB.FillWithStructEquivalent(in imageBStruct);

			Maybe<ScannerImages> ret = new Maybe<ScannerImages>(result, new ScannerImages(imageA, imageB));
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return ret;
		}

		/// <summary>
		/// Passes only the id and the parameters' pointer to the native check. The returned code is
		/// the sole output, and neither the parameters object nor this object is changed.
		/// </summary>
		[Obsolete("CheckParameter is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.CheckParameter instead.")]
		public CuResult CheckParameter(ScanParameters currentParameters) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<currentParameters>:{currentParameters}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			var currentParametersPtr = currentParameters.Pointer;
			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_CheckParameters(DeviceID, currentParametersPtr.DataPtr);

			if (result != CuResult.OK)
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
			else
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// Reads one uint through chbase.NativeGetT and returns the helper's Maybe unchanged; the
		/// value is logged only when Result is OK.
		/// </summary>
		[Obsolete("GetScanCounter is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.GetScanCounter instead.")]
		public Maybe<uint> GetScanCounter() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			Maybe<uint> result = chbase.NativeGetT<uint>(Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_GetScanCounter);

			if (result.Result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			} else {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{result.Value}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			}

			return result;
		}

		/// <summary>
		/// The enum is narrowed to a byte before the native call. If its underlying value exceeded
		/// 255, only the low eight bits would reach the device; for example, 258 would arrive as 2.
		/// </summary>
		[Obsolete("MoveForm is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.MoveForm instead.")]
		public CuResult MoveForm(FormMovement movement) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<movement>:{movement}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			byte movementAux = (byte)movement;
			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_MoveForm(DeviceID, movementAux);

			if (result != CuResult.OK)
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
			else
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// Allocates a string buffer of bufferSize (512 by default) and passes its Length as the
		/// capacity. On OK, the text is read back from that buffer with AsManagedString. A negative
		/// bufferSize wraps when cast to uint, so -1 becomes 4294967295 before the buffer is
		/// created.
		/// </summary>
		[Obsolete("GetMICRData_CMC7 is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.GetMICRData_CMC7 instead.")]
		public Maybe<string> GetMICRData_CMC7(int bufferSize = 512) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<bufferSize>:{bufferSize}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			StringPointer str = new StringPointer((uint)bufferSize);
			TPointer<uint> micrDataSize = new TPointer<uint>(0);

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_GetMICRData_CMC7(DeviceID, str.DataPtr, (uint)str.Length, micrDataSize.DataPtr);

			if (result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, "->result:" + result);
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
				return new Maybe<string>(result, null);
			}

			string aux = str.AsManagedString();
			Maybe<string> ret = new Maybe<string>(result, aux);

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, "->result:" + ret.Result);
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, "->value:" + ret.Value);
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return ret;
		}

		/// <summary>
		/// Same struct-read path as GetStatus, pairing the managed UltrasonicParameter with
		/// UltrasonicParametersStruct.
		/// </summary>
		[Obsolete("GetUltrasonicParameters is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.GetUltrasonicParameters instead.")]
		public Maybe<UltrasonicParameter> GetUltrasonicParameters() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			Maybe<UltrasonicParameter> result = chbase.NativeGetParameters<UltrasonicParameter, UltrasonicParametersStruct>(Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_GetUltrasonicParameters);

			if (result.Result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			} else {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{result.Value}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			}

			return result;
		}

		/// <summary>
		/// Write counterpart of GetUltrasonicParameters. chbase.NativeSetterStruct is typed with
		/// the interop struct and given the managed object, and it returns only a CuResult; nothing
		/// is read back.
		/// </summary>
		[Obsolete("SetUltrasonicParameters is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.SetUltrasonicParameters instead.")]
		public CuResult SetUltrasonicParameters(UltrasonicParameter ultrasonicParameters) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<ultrasonicParameters>:{ultrasonicParameters}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = chbase.NativeSetterStruct<UltrasonicParametersStruct>(Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_SetUltrasonicParameters, ultrasonicParameters);

			if (result != CuResult.OK)
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
			else
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// Same setter path with LedBarSettingStruct: the settings object goes in as given and only
		/// the code comes back.
		/// </summary>
		[Obsolete("SetLedBar is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.SetLedBar instead.")]
		public CuResult SetLedBar(LedBarSetting ledBarSetting) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<ledBarSetting>:{ledBarSetting}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = chbase.NativeSetterStruct<LedBarSettingStruct>(Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_SetLedBar, ledBarSetting);

			if (result != CuResult.OK)
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
			else
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// A command that takes only the id; its outcome is the returned code alone, and no local
		/// state changes.
		/// </summary>
		[Obsolete("Calibrate is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.Calibrate instead.")]
		public CuResult Calibrate() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_Calibrate(DeviceID);

			if (result != CuResult.OK)
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
			else
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// movement is narrowed to a byte exactly as in MoveForm. timeOut is passed as a uint with
		/// no conversion here.
		/// </summary>
		[Obsolete("Disengage is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.Disengage instead.")]
		public CuResult Disengage(FormMovement movement, uint timeOut) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<movement>:{movement}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<timeOut>:{timeOut}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_Disengage(DeviceID, (byte)movement, timeOut);

			if (result != CuResult.OK)
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
			else
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// A byte already limits the threshold to 0 through 255, so any value a caller can pass
		/// reaches the device unchanged. This method adds no range check of its own.
		/// </summary>
		[Obsolete("SetBWThreshold is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.SetBWThreshold instead.")]
		public CuResult SetBWThreshold(byte bwThreshold) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<bwThreshold>:{bwThreshold}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_SetBWThreshold(DeviceID, bwThreshold);

			if (result != CuResult.OK)
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, "->result:" + result);
			else
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, "->result:" + result);

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// Reads back a single byte through chbase.NativeGetT&lt;byte&gt;, the read counterpart of
		/// SetBWThreshold.
		/// </summary>
		[Obsolete("GetBWThreshold is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.GetBWThreshold instead.")]
		public Maybe<byte> GetBWThreshold() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			Maybe<byte> result = chbase.NativeGetT<byte>(Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_GetBWThreshold);

			if (result.Result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			} else {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{result.Value}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			}

			return result;
		}

		/// <summary>
		/// Setter path with CropParametersStruct; the managed CropParameter goes to chbase, and
		/// only the code returns.
		/// </summary>
		[Obsolete("SetCropParameter is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.SetCropParameter instead.")]
		public CuResult SetCropParameter(CropParameter cropParameter) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<cropParameter>:{cropParameter}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = chbase.NativeSetterStruct<CropParametersStruct>(Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_SetCropParameters, cropParameter);

			if (result != CuResult.OK)
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
			else
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// Read counterpart of SetCropParameter, pairing CropParameter with CropParametersStruct
		/// through chbase.NativeGetParameters.
		/// </summary>
		[Obsolete("GetCropParameters is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.GetCropParameters instead.")]
		public Maybe<CropParameter> GetCropParameters() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			Maybe<CropParameter> result = chbase.NativeGetParameters<CropParameter, CropParametersStruct>(Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_GetCropParameters);

			if (result.Result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			} else {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{result.Value}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			}

			return result;
		}

		/// <summary>
		/// Same struct-read path, pairing ScannerCapabilities with ScannerCapabilitiesStruct; the
		/// value is logged after a newline like the status value.
		/// </summary>
		[Obsolete("GetScanCapabilities is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.GetScanCapabilities instead.")]
		public Maybe<ScannerCapabilities> GetScanCapabilities() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			Maybe<ScannerCapabilities> result = chbase.NativeGetParameters<ScannerCapabilities, ScannerCapabilitiesStruct>(Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_GetCapabilities);

			if (result.Result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			} else {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:\n{result.Value}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			}

			return result;
		}

		/// <summary>
		/// Unlike most methods here, this one writes the result at the info level for every
		/// outcome, so a failure does not produce an error-level line.
		/// </summary>
		[Obsolete("ClearImagesData is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.ClearImagesData instead.")]
		public CuResult ClearImagesData() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_ClearImagesData(DeviceID);

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// Reads one uint through chbase.NativeGetT; like the other getters, it logs the value only
		/// when Result is OK.
		/// </summary>
		[Obsolete("GetVoidPrintedPaperLen is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.GetVoidPrintedPaperLen instead.")]
		public Maybe<uint> GetVoidPrintedPaperLen() {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			Maybe<uint> result = chbase.NativeGetT<uint>(Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_GetVoidPrintedPaperLen);

			if (result.Result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			} else {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{result.Value}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			}

			return result;
		}

		/// <summary>
		/// Passes the void data through its own pointer together with its BufferSize, then the
		/// movement and density values. movementAfterVoid is a FormStanding narrowed to a byte.
		/// Only the scalar arguments are logged, not the void data itself.
		/// </summary>
		[Obsolete("VoidTicket is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.VoidTicket instead.")]
		public CuResult VoidTicket(VoidData voidData, uint yMovementDot, FormStanding movementAfterVoid, uint printDensity) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<yMovementDot>:{yMovementDot}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<movementAfterVoid>:{movementAfterVoid}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<printDensity>:{printDensity}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			var voidDataPtr = voidData.VoidDataPtr;

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_VoidTicket(DeviceID, voidDataPtr.DataPtr, voidData.BufferSize, yMovementDot, (byte)movementAfterVoid, printDensity, 0);

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// The left and right margins are passed in that order. Both are bytes, so swapped
		/// arguments at a call site would compile and go through unnoticed.
		/// </summary>
		[Obsolete("SetRejectMargins is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.SetRejectMargins instead.")]
		public CuResult SetRejectMargins(byte rejectMarginL, byte rejectMarginR) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<rejectMarginL>:{rejectMarginL}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<rejectMarginR>:{rejectMarginR}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_SetRejectMargins(DeviceID, rejectMarginL, rejectMarginR);

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// Writes one uint under a 16-bit id, so any parameterId from 0 to 65535 reaches the native
		/// call unchanged. Only the code is returned.
		/// </summary>
		[Obsolete("SetNVParameter is deprecated, please use Custom.ChameleonCSharpWrapperE.ChameleonDevice.SetNVParameter instead.")]
		public CuResult SetNVParameter(ushort parameterId, uint value) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<parameterId>:{parameterId}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<value>:{value}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_SetNVParameter(DeviceID, parameterId, value);

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// Uses chbase.NativeGetTWithParam so the parameter id is forwarded along with the output
		/// slot. It reads the same ids that SetNVParameter writes.
		/// </summary>
		public Maybe<uint> GetNVParameter(ushort parameterId) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			Maybe<uint> result = chbase.NativeGetTWithParam<uint>(Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_GetNVParameter, parameterId);

			if (result.Result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			} else {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result.Result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->value:{result.Value}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			}

			return result;
		}

		/// <summary>
		/// Wraps the caller's array in a BytesArrayPointer and passes buffer.Length as the count,
		/// so the whole array is sent; an empty array sends a count of 0. The result is logged at
		/// the info level for every outcome.
		/// </summary>
		public CuResult WriteDirect(byte[] buffer) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			BytesArrayPointer bufferPtr = new BytesArrayPointer(buffer);

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_WriteDirect(DeviceID, bufferPtr.DataPtr, (uint)buffer.Length);

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return result;
		}

		/// <summary>
		/// Allocates bufferSize bytes, lets the device fill them and report in readSize how many it
		/// wrote, then copies only that many into a new array. For example, with bufferSize 512 and
		/// a reported size of 20, the caller gets a 20-byte array taken from the start of the
		/// buffer. On a non-OK code the value is null.
		/// </summary>
		public Maybe<byte[]> ReadDirect(uint bufferSize, uint timeout) {
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "Begin");

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<bufferSize>:{bufferSize}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<timeout>:{timeout}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"<Device Id>:0x{DeviceID:X8}");

			BytesArrayPointer infoPtr = new BytesArrayPointer((int)bufferSize);

			TPointer<uint> readSize = new TPointer<uint>((uint)0);

			CuResult result = (CuResult)Custom.ChameleonCSharpWrapperE.Native.ChameleonNative.Scanner_ReadDirect(DeviceID, infoPtr.DataPtr, bufferSize, readSize.DataPtr, timeout);

			if (result != CuResult.OK) {
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->result:{result}");
				Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
				return new Maybe<byte[]>(result, null);
			}

			byte[] buffNative = infoPtr.AsManaged();
			uint readSizeManaged = readSize.AsManaged();
			byte[] buff = new byte[readSizeManaged];
			Array.Copy(buffNative, 0, buff, 0, readSizeManaged);

			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_INFO, $"->result:{result}");
			Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_FUNCTIONS, "End");
			return new Maybe<byte[]>(result, buff);
		}

		/// <summary>
		/// Describes the object by its descriptor alone, so neither IsConnected nor any device
		/// status appears in the text.
		/// </summary>
		public override string ToString() {
			return ScannerDeviceData.ToString();
		}
	}
}
