using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Calrefen.ID
{
	/// <summary>
	/// Nothing here creates, tracks or frees native objects on its own. The IntPtr handles returned
	/// by the create wrappers are passed back and forth untouched, and they are only released when
	/// a caller passes them to IDDestroyHandle.
	/// </summary>
	internal class IDNativeGenerated
	{
		// Holds the library version. This is initialized in LoadDelegates.
		private static Version _LoadedVersion;

		/// <summary>
		/// An explicit static constructor, even an empty one, keeps the type from being marked
		/// beforefieldinit, so type initialization happens at first access. No field has an
		/// initializer, so every delegate field and _LoadedVersion start as null until
		/// LoadDelegates assigns them.
		/// </summary>
		static IDNativeGenerated()
		{
		}

		/// <summary>
		/// hModule must already refer to a loaded module: this method neither loads nor frees it,
		/// and the module has to stay loaded while any bound delegate might be called. version is
		/// taken as given and is never compared with IDGetVersion; it only decides which gated
		/// exports are looked up. Calling this again rebinds every field, and passing a lower
		/// version sets the gated fields back to null.
		/// </summary>
		public static Boolean LoadDelegates(IntPtr hModule, Version version)
		{
			// Exports are bound one after another, and each field is assigned as soon as its
			// lookup returns. A wrapper called from another thread while this runs can therefore
			// find some fields bound and others still null or stale. If a lookup throws, the
			// fields after it keep their earlier values and _LoadedVersion is not updated, because
			// the exception leaves the method before the final assignment.
			IDGetLastErrorMessageSize_impl = (IDGetLastErrorMessageSizeDelegate)WinNative.LoadFunction<IDGetLastErrorMessageSizeDelegate>(hModule, "IDGetLastErrorMessageSize");
			IDGetLastErrorMessage_impl = (IDGetLastErrorMessageDelegate)WinNative.LoadFunction<IDGetLastErrorMessageDelegate>(hModule, "IDGetLastErrorMessage");
			IDInitialize_impl = (IDInitializeDelegate)WinNative.LoadFunction<IDInitializeDelegate>(hModule, "IDInitialize");
			IDTerminate_impl = (IDTerminateDelegate)WinNative.LoadFunction<IDTerminateDelegate>(hModule, "IDTerminate");
			IDGetVersion_impl = (IDGetVersionDelegate)WinNative.LoadFunction<IDGetVersionDelegate>(hModule, "IDGetVersion");
			IDGetLicenseInfoSize_impl = (IDGetLicenseInfoSizeDelegate)WinNative.LoadFunction<IDGetLicenseInfoSizeDelegate>(hModule, "IDGetLicenseInfoSize");
			IDGetLicenseInfo_impl = (IDGetLicenseInfoDelegate)WinNative.LoadFunction<IDGetLicenseInfoDelegate>(hModule, "IDGetLicenseInfo");
			IDAddLicense_impl = (IDAddLicenseDelegate)WinNative.LoadFunction<IDAddLicenseDelegate>(hModule, "IDAddLicense");
			IDDestroyHandle_impl = (IDDestroyHandleDelegate)WinNative.LoadFunction<IDDestroyHandleDelegate>(hModule, "IDDestroyHandle");
			IDObjectGetInfo_impl = (IDObjectGetInfoDelegate)WinNative.LoadFunction<IDObjectGetInfoDelegate>(hModule, "IDObjectGetInfo");
			IDObjectGetKeyPtr_impl = (IDObjectGetKeyPtrDelegate)WinNative.LoadFunction<IDObjectGetKeyPtrDelegate>(hModule, "IDObjectGetKeyPtr");
			IDObjectGetPropertyInfo_impl = (IDObjectGetPropertyInfoDelegate)WinNative.LoadFunction<IDObjectGetPropertyInfoDelegate>(hModule, "IDObjectGetPropertyInfo");
			IDObjectGetPropertyStringSize_impl = (IDObjectGetPropertyStringSizeDelegate)WinNative.LoadFunction<IDObjectGetPropertyStringSizeDelegate>(hModule, "IDObjectGetPropertyStringSize");
			IDObjectGetPropertyString_impl = (IDObjectGetPropertyStringDelegate)WinNative.LoadFunction<IDObjectGetPropertyStringDelegate>(hModule, "IDObjectGetPropertyString");
			IDObjectGetPropertyStringPtr_impl = (IDObjectGetPropertyStringPtrDelegate)WinNative.LoadFunction<IDObjectGetPropertyStringPtrDelegate>(hModule, "IDObjectGetPropertyStringPtr");
			IDObjectGetPropertyInt_impl = (IDObjectGetPropertyIntDelegate)WinNative.LoadFunction<IDObjectGetPropertyIntDelegate>(hModule, "IDObjectGetPropertyInt");
			IDObjectGetPropertyBool_impl = (IDObjectGetPropertyBoolDelegate)WinNative.LoadFunction<IDObjectGetPropertyBoolDelegate>(hModule, "IDObjectGetPropertyBool");
			IDObjectGetPropertyDouble_impl = (IDObjectGetPropertyDoubleDelegate)WinNative.LoadFunction<IDObjectGetPropertyDoubleDelegate>(hModule, "IDObjectGetPropertyDouble");
			IDObjectGetPropertyBLOBSize_impl = (IDObjectGetPropertyBLOBSizeDelegate)WinNative.LoadFunction<IDObjectGetPropertyBLOBSizeDelegate>(hModule, "IDObjectGetPropertyBLOBSize");
			IDObjectGetPropertyBLOB_impl = (IDObjectGetPropertyBLOBDelegate)WinNative.LoadFunction<IDObjectGetPropertyBLOBDelegate>(hModule, "IDObjectGetPropertyBLOB");
			IDObjectGetPropertyBLOBPtr_impl = (IDObjectGetPropertyBLOBPtrDelegate)WinNative.LoadFunction<IDObjectGetPropertyBLOBPtrDelegate>(hModule, "IDObjectGetPropertyBLOBPtr");
			IDObjectGetIndexedStringPtr_impl = (IDObjectGetIndexedStringPtrDelegate)WinNative.LoadFunction<IDObjectGetIndexedStringPtrDelegate>(hModule, "IDObjectGetIndexedStringPtr");
			IDObjectSetPropertyString_impl = (IDObjectSetPropertyStringDelegate)WinNative.LoadFunction<IDObjectSetPropertyStringDelegate>(hModule, "IDObjectSetPropertyString");
			IDObjectSetPropertyInt_impl = (IDObjectSetPropertyIntDelegate)WinNative.LoadFunction<IDObjectSetPropertyIntDelegate>(hModule, "IDObjectSetPropertyInt");
			IDObjectSetPropertyBool_impl = (IDObjectSetPropertyBoolDelegate)WinNative.LoadFunction<IDObjectSetPropertyBoolDelegate>(hModule, "IDObjectSetPropertyBool");
			IDObjectSetPropertyDouble_impl = (IDObjectSetPropertyDoubleDelegate)WinNative.LoadFunction<IDObjectSetPropertyDoubleDelegate>(hModule, "IDObjectSetPropertyDouble");
			IDObjectSetPropertyBLOB_impl = (IDObjectSetPropertyBLOBDelegate)WinNative.LoadFunction<IDObjectSetPropertyBLOBDelegate>(hModule, "IDObjectSetPropertyBLOB");
			IDObjectSetIndexedString_impl = (IDObjectSetIndexedStringDelegate)WinNative.LoadFunction<IDObjectSetIndexedStringDelegate>(hModule, "IDObjectSetIndexedString");
			IDObjectGetPropertyJsonSize_impl = (IDObjectGetPropertyJsonSizeDelegate)WinNative.LoadFunction<IDObjectGetPropertyJsonSizeDelegate>(hModule, "IDObjectGetPropertyJsonSize");
			IDObjectGetPropertyJson_impl = (IDObjectGetPropertyJsonDelegate)WinNative.LoadFunction<IDObjectGetPropertyJsonDelegate>(hModule, "IDObjectGetPropertyJson");
			IDObjectSetPropertyJson_impl = (IDObjectSetPropertyJsonDelegate)WinNative.LoadFunction<IDObjectSetPropertyJsonDelegate>(hModule, "IDObjectSetPropertyJson");
			IDCreateMapObj_impl = (IDCreateMapObjDelegate)WinNative.LoadFunction<IDCreateMapObjDelegate>(hModule, "IDCreateMapObj");
			IDObjectGetPropertyMapObj_impl = (IDObjectGetPropertyMapObjDelegate)WinNative.LoadFunction<IDObjectGetPropertyMapObjDelegate>(hModule, "IDObjectGetPropertyMapObj");
			IDObjectSetPropertyMapObj_impl = (IDObjectSetPropertyMapObjDelegate)WinNative.LoadFunction<IDObjectSetPropertyMapObjDelegate>(hModule, "IDObjectSetPropertyMapObj");
			IDCreateListObj_impl = (IDCreateListObjDelegate)WinNative.LoadFunction<IDCreateListObjDelegate>(hModule, "IDCreateListObj");
			IDObjectGetPropertyListObj_impl = (IDObjectGetPropertyListObjDelegate)WinNative.LoadFunction<IDObjectGetPropertyListObjDelegate>(hModule, "IDObjectGetPropertyListObj");
			IDObjectSetPropertyListObj_impl = (IDObjectSetPropertyListObjDelegate)WinNative.LoadFunction<IDObjectSetPropertyListObjDelegate>(hModule, "IDObjectSetPropertyListObj");
			IDObjectGetIndexedMapObj_impl = (IDObjectGetIndexedMapObjDelegate)WinNative.LoadFunction<IDObjectGetIndexedMapObjDelegate>(hModule, "IDObjectGetIndexedMapObj");
			IDCreateList_impl = (IDCreateListDelegate)WinNative.LoadFunction<IDCreateListDelegate>(hModule, "IDCreateList");
			IDObjectGetList_impl = (IDObjectGetListDelegate)WinNative.LoadFunction<IDObjectGetListDelegate>(hModule, "IDObjectGetList");
			IDObjectEnumPropertyKeys_impl = (IDObjectEnumPropertyKeysDelegate)WinNative.LoadFunction<IDObjectEnumPropertyKeysDelegate>(hModule, "IDObjectEnumPropertyKeys");
			IDObjectEnumPropertySubKeys_impl = (IDObjectEnumPropertySubKeysDelegate)WinNative.LoadFunction<IDObjectEnumPropertySubKeysDelegate>(hModule, "IDObjectEnumPropertySubKeys");
			IDListGetStringSize_impl = (IDListGetStringSizeDelegate)WinNative.LoadFunction<IDListGetStringSizeDelegate>(hModule, "IDListGetStringSize");
			IDListGetString_impl = (IDListGetStringDelegate)WinNative.LoadFunction<IDListGetStringDelegate>(hModule, "IDListGetString");
			IDSetupLogging_impl = (IDSetupLoggingDelegate)WinNative.LoadFunction<IDSetupLoggingDelegate>(hModule, "IDSetupLogging");
			IDDisableLogging_impl = (IDDisableLoggingDelegate)WinNative.LoadFunction<IDDisableLoggingDelegate>(hModule, "IDDisableLogging");
			if (new Version(3, 7, 4, 0) <= version)
				IDSetupFileLogging_impl = (IDSetupFileLoggingDelegate)WinNative.LoadFunction<IDSetupFileLoggingDelegate>(hModule, "IDSetupFileLogging");
			else
				IDSetupFileLogging_impl = null;
			if (new Version(3, 7, 4, 0) <= version)
				IDDisableFileLogging_impl = (IDDisableFileLoggingDelegate)WinNative.LoadFunction<IDDisableFileLoggingDelegate>(hModule, "IDDisableFileLogging");
			else
				IDDisableFileLogging_impl = null;
			IDCreateImage_impl = (IDCreateImageDelegate)WinNative.LoadFunction<IDCreateImageDelegate>(hModule, "IDCreateImage");
			IDImageDataSet_impl = (IDImageDataSetDelegate)WinNative.LoadFunction<IDImageDataSetDelegate>(hModule, "IDImageDataSet");
			IDImageDataGet_impl = (IDImageDataGetDelegate)WinNative.LoadFunction<IDImageDataGetDelegate>(hModule, "IDImageDataGet");
			IDImageDataImport_impl = (IDImageDataImportDelegate)WinNative.LoadFunction<IDImageDataImportDelegate>(hModule, "IDImageDataImport");
			IDImageDataExportPrepare_impl = (IDImageDataExportPrepareDelegate)WinNative.LoadFunction<IDImageDataExportPrepareDelegate>(hModule, "IDImageDataExportPrepare");
			IDImageDataExportPerform_impl = (IDImageDataExportPerformDelegate)WinNative.LoadFunction<IDImageDataExportPerformDelegate>(hModule, "IDImageDataExportPerform");
			IDCreateDocument_impl = (IDCreateDocumentDelegate)WinNative.LoadFunction<IDCreateDocumentDelegate>(hModule, "IDCreateDocument");
			IDDocumentClear_impl = (IDDocumentClearDelegate)WinNative.LoadFunction<IDDocumentClearDelegate>(hModule, "IDDocumentClear");
			if (new Version(3, 1, 0, 0) <= version)
				IDDocumentAddLicense_impl = (IDDocumentAddLicenseDelegate)WinNative.LoadFunction<IDDocumentAddLicenseDelegate>(hModule, "IDDocumentAddLicense");
			else
				IDDocumentAddLicense_impl = null;
			// The plain input-image export is looked up for every version. Only its Ex variant,
			// which takes an extra index, is gated.
			IDDocumentAddInputImage_impl = (IDDocumentAddInputImageDelegate)WinNative.LoadFunction<IDDocumentAddInputImageDelegate>(hModule, "IDDocumentAddInputImage");
			if (new Version(3, 1, 0, 0) <= version)
				IDDocumentAddInputImageEx_impl = (IDDocumentAddInputImageExDelegate)WinNative.LoadFunction<IDDocumentAddInputImageExDelegate>(hModule, "IDDocumentAddInputImageEx");
			else
				IDDocumentAddInputImageEx_impl = null;
			IDCreateFieldInfo_impl = (IDCreateFieldInfoDelegate)WinNative.LoadFunction<IDCreateFieldInfoDelegate>(hModule, "IDCreateFieldInfo");
			IDDocumentAddField_impl = (IDDocumentAddFieldDelegate)WinNative.LoadFunction<IDDocumentAddFieldDelegate>(hModule, "IDDocumentAddField");
			IDCreateValidationInfo_impl = (IDCreateValidationInfoDelegate)WinNative.LoadFunction<IDCreateValidationInfoDelegate>(hModule, "IDCreateValidationInfo");
			IDDocumentAddValidation_impl = (IDDocumentAddValidationDelegate)WinNative.LoadFunction<IDDocumentAddValidationDelegate>(hModule, "IDDocumentAddValidation");
			if (new Version(3, 2, 0, 0) <= version)
				IDDocumentItemGetRegion_impl = (IDDocumentItemGetRegionDelegate)WinNative.LoadFunction<IDDocumentItemGetRegionDelegate>(hModule, "IDDocumentItemGetRegion");
			else
				IDDocumentItemGetRegion_impl = null;
			if (new Version(3, 2, 0, 0) <= version)
				IDDocumentItemSetRegion_impl = (IDDocumentItemSetRegionDelegate)WinNative.LoadFunction<IDDocumentItemSetRegionDelegate>(hModule, "IDDocumentItemSetRegion");
			else
				IDDocumentItemSetRegion_impl = null;
			// From here on, the classification, perform, async and event exports have no version
			// gate and are looked up for every version passed in.
			IDDocumentClassifyInput_impl = (IDDocumentClassifyInputDelegate)WinNative.LoadFunction<IDDocumentClassifyInputDelegate>(hModule, "IDDocumentClassifyInput");
			IDCreatePerformSettings_impl = (IDCreatePerformSettingsDelegate)WinNative.LoadFunction<IDCreatePerformSettingsDelegate>(hModule, "IDCreatePerformSettings");
			IDDocumentPerform_impl = (IDDocumentPerformDelegate)WinNative.LoadFunction<IDDocumentPerformDelegate>(hModule, "IDDocumentPerform");
			IDDocumentStartAsync_impl = (IDDocumentStartAsyncDelegate)WinNative.LoadFunction<IDDocumentStartAsyncDelegate>(hModule, "IDDocumentStartAsync");
			IDDocumentInputFinishedAsync_impl = (IDDocumentInputFinishedAsyncDelegate)WinNative.LoadFunction<IDDocumentInputFinishedAsyncDelegate>(hModule, "IDDocumentInputFinishedAsync");
			IDDocumentAllInputFinishedAsync_impl = (IDDocumentAllInputFinishedAsyncDelegate)WinNative.LoadFunction<IDDocumentAllInputFinishedAsyncDelegate>(hModule, "IDDocumentAllInputFinishedAsync");
			IDDocumentAbortAsync_impl = (IDDocumentAbortAsyncDelegate)WinNative.LoadFunction<IDDocumentAbortAsyncDelegate>(hModule, "IDDocumentAbortAsync");
			IDDocumentWaitAsyncComplete_impl = (IDDocumentWaitAsyncCompleteDelegate)WinNative.LoadFunction<IDDocumentWaitAsyncCompleteDelegate>(hModule, "IDDocumentWaitAsyncComplete");
			IDCreateEvent_impl = (IDCreateEventDelegate)WinNative.LoadFunction<IDCreateEventDelegate>(hModule, "IDCreateEvent");
			IDDocumentNextEvent_impl = (IDDocumentNextEventDelegate)WinNative.LoadFunction<IDDocumentNextEventDelegate>(hModule, "IDDocumentNextEvent");
			IDDocumentImageGet_impl = (IDDocumentImageGetDelegate)WinNative.LoadFunction<IDDocumentImageGetDelegate>(hModule, "IDDocumentImageGet");
			// IDDocumentImageGet, bound without a gate above, names its item with a string. This
			// variant takes an item handle instead and needs 3.2.0.0.
			if (new Version(3, 2, 0, 0) <= version)
				IDDocumentImageGetEx_impl = (IDDocumentImageGetExDelegate)WinNative.LoadFunction<IDDocumentImageGetExDelegate>(hModule, "IDDocumentImageGetEx");
			else
				IDDocumentImageGetEx_impl = null;
			// The custom-interface export has no gate, although the classification and crop
			// exports that follow it do.
			IDSetCustomInterface_impl = (IDSetCustomInterfaceDelegate)WinNative.LoadFunction<IDSetCustomInterfaceDelegate>(hModule, "IDSetCustomInterface");
			// The image-level classify and MRZ exports both need 3.2.0.0. They take an image
			// handle rather than a document handle.
			if (new Version(3, 2, 0, 0) <= version)
				IDImageClassify_impl = (IDImageClassifyDelegate)WinNative.LoadFunction<IDImageClassifyDelegate>(hModule, "IDImageClassify");
			else
				IDImageClassify_impl = null;
			if (new Version(3, 2, 0, 0) <= version)
				IDImagePerformMRZ_impl = (IDImagePerformMRZDelegate)WinNative.LoadFunction<IDImagePerformMRZDelegate>(hModule, "IDImagePerformMRZ");
			else
				IDImagePerformMRZ_impl = null;
			if (new Version(3, 2, 0, 0) <= version)
				IDCheckClassnames_impl = (IDCheckClassnamesDelegate)WinNative.LoadFunction<IDCheckClassnamesDelegate>(hModule, "IDCheckClassnames");
			else
				IDCheckClassnames_impl = null;
			if (new Version(3, 2, 0, 0) <= version)
				IDCheckClassnamePages_impl = (IDCheckClassnamePagesDelegate)WinNative.LoadFunction<IDCheckClassnamePagesDelegate>(hModule, "IDCheckClassnamePages");
			else
				IDCheckClassnamePages_impl = null;
			if (new Version(3, 2, 0, 0) <= version)
				IDCropDocument_impl = (IDCropDocumentDelegate)WinNative.LoadFunction<IDCropDocumentDelegate>(hModule, "IDCropDocument");
			else
				IDCropDocument_impl = null;
			// Recorded only after every lookup has returned, so a non-null _LoadedVersion means
			// the whole sequence completed at least once. The version-aware wrappers compare
			// against this stored value, not against the live module.
			_LoadedVersion = version;
			// There is no false path. A lookup that throws leaves the method through the
			// exception, and a lookup that yields null only shows up later, when the matching
			// wrapper returns its fallback.
			return true;
		}

		/// <summary>
		/// size is passed by ref, so the native side writes into the caller's variable. When the
		/// export is unbound the variable is left as it was and DllNotLoaded is returned, so check
		/// the Result before trusting size.
		/// </summary>
		public static Result IDGetLastErrorMessageSize(ref Int32 size)
		{
			if (IDGetLastErrorMessageSize_impl != null)
				return IDGetLastErrorMessageSize_impl(ref size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// MarshalAs on this wrapper's own parameters has no effect, because the call is a plain
		/// managed call; marshaling follows the private delegate declaration. The StringBuilder
		/// goes out as a writable wide-character buffer and is filled after the call. size is
		/// forwarded without being compared to message.Capacity.
		/// </summary>
		public static Result IDGetLastErrorMessage([MarshalAs(UnmanagedType.LPWStr)]StringBuilder message, Int32 size)
		{
			if (IDGetLastErrorMessage_impl != null)
				return IDGetLastErrorMessage_impl(message, size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// This wrapper shows the pattern every wrapper below repeats: when the field is null, it
		/// returns a value instead of calling it, so an unbound export never causes a
		/// NullReferenceException.
		/// </summary>
		public static Result IDInitialize()
		{
			if (IDInitialize_impl != null)
				return IDInitialize_impl();
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Only forwards the call. It does not clear the bound delegates or _LoadedVersion, so the
		/// other wrappers still call into the module after this returns.
		/// </summary>
		public static Result IDTerminate()
		{
			if (IDTerminate_impl != null)
				return IDTerminate_impl();
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Returns a raw Int64 rather than a Result, so the unbound fallback is 0. The value is
		/// passed through without being parsed and is not checked against the version given to
		/// LoadDelegates.
		/// </summary>
		public static Int64 IDGetVersion()
		{
			if (IDGetVersion_impl != null)
				return IDGetVersion_impl();
			else
				return 0;
		}
		
		/// <summary>
		/// Like the error-message size call, this writes through a ref parameter and leaves it
		/// unchanged when the export is unbound.
		/// </summary>
		public static Result IDGetLicenseInfoSize(ref Int32 size)
		{
			if (IDGetLicenseInfoSize_impl != null)
				return IDGetLicenseInfoSize_impl(ref size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// The caller supplies and sizes the buffer. size is forwarded as given, and the builder
		/// receives whatever the native side writes.
		/// </summary>
		public static Result IDGetLicenseInfo([MarshalAs(UnmanagedType.LPWStr)]StringBuilder info, Int32 size)
		{
			if (IDGetLicenseInfo_impl != null)
				return IDGetLicenseInfo_impl(info, size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// The license string is a plain managed string marshaled as a wide-character string for
		/// the duration of the call; nothing here keeps it afterwards.
		/// </summary>
		public static Result IDAddLicense([MarshalAs(UnmanagedType.LPWStr)]String license)
		{
			if (IDAddLicense_impl != null)
				return IDAddLicense_impl(license);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// The handle is passed by value, so the caller's IntPtr still holds the old value after a
		/// successful destroy. When the export is unbound, DllNotLoaded is returned and nothing is
		/// released.
		/// </summary>
		public static Result IDDestroyHandle(IntPtr hObject)
		{
			if (IDDestroyHandle_impl != null)
				return IDDestroyHandle_impl(hObject);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Both type and count are written back by ref. A caller should only read them after a
		/// Result that signals success, because on DllNotLoaded they keep their initial values.
		/// </summary>
		public static Result IDObjectGetInfo(IntPtr hObject, ref ItemType type, ref Int32 count)
		{
			if (IDObjectGetInfo_impl != null)
				return IDObjectGetInfo_impl(hObject, ref type, ref count);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Returns a native pointer and a size through ref instead of a managed string. Nothing is
		/// copied or allocated here, so the key has to be read out of native memory by the caller.
		/// </summary>
		public static Result IDObjectGetKeyPtr(IntPtr hObject, Int32 index, ref IntPtr key, ref Int32 size)
		{
			if (IDObjectGetKeyPtr_impl != null)
				return IDObjectGetKeyPtr_impl(hObject, index, ref key, ref size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Looks the property up by key rather than by index, but otherwise writes its type and
		/// count back by ref in the same way as IDObjectGetInfo.
		/// </summary>
		public static Result IDObjectGetPropertyInfo(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref ItemType type, ref Int32 count)
		{
			if (IDObjectGetPropertyInfo_impl != null)
				return IDObjectGetPropertyInfo_impl(hObject, key, ref type, ref count);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Returns the size for a keyed string property. IDObjectGetPropertyString and
		/// IDObjectGetPropertyStringPtr take the same key.
		/// </summary>
		public static Result IDObjectGetPropertyStringSize(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref Int32 size)
		{
			if (IDObjectGetPropertyStringSize_impl != null)
				return IDObjectGetPropertyStringSize_impl(hObject, key, ref size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// The buffer and size come from the caller; the wrapper does not allocate or resize the
		/// StringBuilder.
		/// </summary>
		public static Result IDObjectGetPropertyString(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, [MarshalAs(UnmanagedType.LPWStr)]StringBuilder value, Int32 size)
		{
			if (IDObjectGetPropertyString_impl != null)
				return IDObjectGetPropertyString_impl(hObject, key, value, size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Hands back a pointer into native memory plus a size, instead of filling a StringBuilder,
		/// so no managed copy is made at this level.
		/// </summary>
		public static Result IDObjectGetPropertyStringPtr(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref IntPtr value, ref Int32 size)
		{
			if (IDObjectGetPropertyStringPtr_impl != null)
				return IDObjectGetPropertyStringPtr_impl(hObject, key, ref value, ref size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Integers cross the boundary as Int32 by ref; the caller's initial value survives when
		/// the export is unbound.
		/// </summary>
		public static Result IDObjectGetPropertyInt(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref Int32 value)
		{
			if (IDObjectGetPropertyInt_impl != null)
				return IDObjectGetPropertyInt_impl(hObject, key, ref value);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Booleans are carried as Int32 here and in the setter, so callers convert to and from
		/// bool themselves.
		/// </summary>
		public static Result IDObjectGetPropertyBool(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref Int32 value)
		{
			if (IDObjectGetPropertyBool_impl != null)
				return IDObjectGetPropertyBool_impl(hObject, key, ref value);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Same shape as the Int32 getter, but with a Double by ref.
		/// </summary>
		public static Result IDObjectGetPropertyDouble(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref Double value)
		{
			if (IDObjectGetPropertyDouble_impl != null)
				return IDObjectGetPropertyDouble_impl(hObject, key, ref value);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Returns the byte count of a keyed binary property through ref; the paired BLOB getter
		/// takes a caller array and a size.
		/// </summary>
		public static Result IDObjectGetPropertyBLOBSize(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref Int32 size)
		{
			if (IDObjectGetPropertyBLOBSize_impl != null)
				return IDObjectGetPropertyBLOBSize_impl(hObject, key, ref size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// With [Out], the byte array is filled in place during the call. size is forwarded without
		/// being compared to value.Length, so the array the caller allocates must be at least that
		/// long.
		/// </summary>
		public static Result IDObjectGetPropertyBLOB(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, [Out]Byte[] value, Int32 size)
		{
			if (IDObjectGetPropertyBLOB_impl != null)
				return IDObjectGetPropertyBLOB_impl(hObject, key, value, size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Returns a pointer and a size through ref instead of copying into a managed array, so
		/// nothing is allocated here. A copy needs something like Marshal.Copy into a caller-owned
		/// byte array.
		/// </summary>
		public static Result IDObjectGetPropertyBLOBPtr(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref IntPtr value, ref Int32 size)
		{
			if (IDObjectGetPropertyBLOBPtr_impl != null)
				return IDObjectGetPropertyBLOBPtr_impl(hObject, key, ref value, ref size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Takes a list-style object and an index instead of a key, and returns the string as a
		/// native pointer plus size, like IDObjectGetPropertyStringPtr.
		/// </summary>
		public static Result IDObjectGetIndexedStringPtr(IntPtr lObject, Int32 index, ref IntPtr value, ref Int32 size)
		{
			if (IDObjectGetIndexedStringPtr_impl != null)
				return IDObjectGetIndexedStringPtr_impl(lObject, index, ref value, ref size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Both the string and an explicit size are passed. The wrapper does not derive size from
		/// value.Length, so the two must agree on the caller's side.
		/// </summary>
		public static Result IDObjectSetPropertyString(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, [MarshalAs(UnmanagedType.LPWStr)]String value, Int32 size)
		{
			if (IDObjectSetPropertyString_impl != null)
				return IDObjectSetPropertyString_impl(hObject, key, value, size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// The Int32 value is passed by value, so no result comes back except the Result code.
		/// </summary>
		public static Result IDObjectSetPropertyInt(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, Int32 value)
		{
			if (IDObjectSetPropertyInt_impl != null)
				return IDObjectSetPropertyInt_impl(hObject, key, value);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// The caller encodes the bool as an Int32 before calling, mirroring
		/// IDObjectGetPropertyBool.
		/// </summary>
		public static Result IDObjectSetPropertyBool(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, Int32 value)
		{
			if (IDObjectSetPropertyBool_impl != null)
				return IDObjectSetPropertyBool_impl(hObject, key, value);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Same shape as the Int32 setter, with a Double by value.
		/// </summary>
		public static Result IDObjectSetPropertyDouble(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, Double value)
		{
			if (IDObjectSetPropertyDouble_impl != null)
				return IDObjectSetPropertyDouble_impl(hObject, key, value);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// With [In], the byte array is only read by the call. size is forwarded as given and may
		/// differ from value.Length.
		/// </summary>
		public static Result IDObjectSetPropertyBLOB(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, [In]Byte[] value, Int32 size)
		{
			if (IDObjectSetPropertyBLOB_impl != null)
				return IDObjectSetPropertyBLOB_impl(hObject, key, value, size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// This is the indexed counterpart of IDObjectSetPropertyString: a list object and an index
		/// replace the key, and the size is still passed explicitly.
		/// </summary>
		public static Result IDObjectSetIndexedString(IntPtr lObject, Int32 index, [MarshalAs(UnmanagedType.LPWStr)]String value, Int32 size)
		{
			if (IDObjectSetIndexedString_impl != null)
				return IDObjectSetIndexedString_impl(lObject, index, value, size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Returns the size of a keyed property serialized as JSON; it takes the same key as the
		/// JSON getter below.
		/// </summary>
		public static Result IDObjectGetPropertyJsonSize(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref Int32 size)
		{
			if (IDObjectGetPropertyJsonSize_impl != null)
				return IDObjectGetPropertyJsonSize_impl(hObject, key, ref size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Same buffer rules as the other StringBuilder getters: the caller allocates the buffer
		/// and the size is forwarded unchecked.
		/// </summary>
		public static Result IDObjectGetPropertyJson(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, [MarshalAs(UnmanagedType.LPWStr)]StringBuilder value, Int32 size)
		{
			if (IDObjectGetPropertyJson_impl != null)
				return IDObjectGetPropertyJson_impl(hObject, key, value, size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Takes JSON text and an explicit size; the wrapper neither parses nor validates the text.
		/// </summary>
		public static Result IDObjectSetPropertyJson(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, [MarshalAs(UnmanagedType.LPWStr)]String value, Int32 size)
		{
			if (IDObjectSetPropertyJson_impl != null)
				return IDObjectSetPropertyJson_impl(hObject, key, value, size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Returns IntPtr.Zero when unbound, so a Zero handle from this wrapper has to be treated
		/// as a failure before it is passed on.
		/// </summary>
		public static IntPtr IDCreateMapObj()
		{
			if (IDCreateMapObj_impl != null)
				return IDCreateMapObj_impl();
			else
				return System.IntPtr.Zero;
		}
		
		/// <summary>
		/// maphandle is passed by value, so the native side cannot hand back a new handle through
		/// it. It has to refer to a map object that already exists, for example one from
		/// IDCreateMapObj, which the call then reads or fills.
		/// </summary>
		public static Result IDObjectGetPropertyMapObj(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, IntPtr maphandle)
		{
			if (IDObjectGetPropertyMapObj_impl != null)
				return IDObjectGetPropertyMapObj_impl(hObject, key, maphandle);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Attaches an existing map object under key. The wrapper does not take ownership of
		/// maphandle or release it.
		/// </summary>
		public static Result IDObjectSetPropertyMapObj(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, IntPtr maphandle)
		{
			if (IDObjectSetPropertyMapObj_impl != null)
				return IDObjectSetPropertyMapObj_impl(hObject, key, maphandle);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Returns IntPtr.Zero when unbound, as IDCreateMapObj does.
		/// </summary>
		public static IntPtr IDCreateListObj()
		{
			if (IDCreateListObj_impl != null)
				return IDCreateListObj_impl();
			else
				return System.IntPtr.Zero;
		}
		
		/// <summary>
		/// As with the map getter, listhandle is passed by value and must already refer to a list
		/// object created beforehand.
		/// </summary>
		public static Result IDObjectGetPropertyListObj(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, IntPtr listhandle)
		{
			if (IDObjectGetPropertyListObj_impl != null)
				return IDObjectGetPropertyListObj_impl(hObject, key, listhandle);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Attaches an existing list object under key; the handle stays the caller's to release.
		/// </summary>
		public static Result IDObjectSetPropertyListObj(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, IntPtr listhandle)
		{
			if (IDObjectSetPropertyListObj_impl != null)
				return IDObjectSetPropertyListObj_impl(hObject, key, listhandle);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Takes a list object, an index and an existing map handle, all by value, so the native
		/// side works with the given map rather than returning a new one.
		/// </summary>
		public static Result IDObjectGetIndexedMapObj(IntPtr lObject, Int32 index, IntPtr maphandle)
		{
			if (IDObjectGetIndexedMapObj_impl != null)
				return IDObjectGetIndexedMapObj_impl(lObject, index, maphandle);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// A further creator that returns IntPtr.Zero when unbound; its handle is the kind passed
		/// as hList to the list and enumeration calls below.
		/// </summary>
		public static IntPtr IDCreateList()
		{
			if (IDCreateList_impl != null)
				return IDCreateList_impl();
			else
				return System.IntPtr.Zero;
		}
		
		/// <summary>
		/// hList goes in by value and must already exist; only count comes back by ref.
		/// </summary>
		public static Result IDObjectGetList(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, IntPtr hList, ref Int32 count)
		{
			if (IDObjectGetList_impl != null)
				return IDObjectGetList_impl(hObject, key, hList, ref count);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Has the same parameter shape as IDObjectGetList: a key, an existing list handle by value
		/// and a count written back by ref.
		/// </summary>
		public static Result IDObjectEnumPropertyKeys(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, IntPtr hList, ref Int32 count)
		{
			if (IDObjectEnumPropertyKeys_impl != null)
				return IDObjectEnumPropertyKeys_impl(hObject, key, hList, ref count);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Same shape again, taking the same arguments as IDObjectEnumPropertyKeys.
		/// </summary>
		public static Result IDObjectEnumPropertySubKeys(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, IntPtr hList, ref Int32 count)
		{
			if (IDObjectEnumPropertySubKeys_impl != null)
				return IDObjectEnumPropertySubKeys_impl(hObject, key, hList, ref count);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Reads the size of one entry of hList by index, to be paired with IDListGetString for
		/// that index.
		/// </summary>
		public static Result IDListGetStringSize(IntPtr hList, Int32 index, ref Int32 size)
		{
			if (IDListGetStringSize_impl != null)
				return IDListGetStringSize_impl(hList, index, ref size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// The caller provides the buffer and its size for the entry at index; nothing is resized
		/// here.
		/// </summary>
		public static Result IDListGetString(IntPtr hList, Int32 index, [MarshalAs(UnmanagedType.LPWStr)]StringBuilder value, Int32 size)
		{
			if (IDListGetString_impl != null)
				return IDListGetString_impl(hList, index, value, size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// The handler delegate is turned into a native function pointer for this call. If the
		/// native side keeps that pointer after the call returns, the caller must hold a reference
		/// to the delegate for as long as it might be called, or the garbage collector can reclaim
		/// it. context is passed through as an opaque pointer.
		/// </summary>
		public static Result IDSetupLogging(Int32 maxLoglevel, IDLogHandler handler, IntPtr context)
		{
			if (IDSetupLogging_impl != null)
				return IDSetupLogging_impl(maxLoglevel, handler, context);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Takes no arguments and has no version gate; it is separate from IDDisableFileLogging,
		/// which needs 3.7.4.0.
		/// </summary>
		public static Result IDDisableLogging()
		{
			if (IDDisableLogging_impl != null)
				return IDDisableLogging_impl();
			else
				return Result.DllNotLoaded;
		}
		
		public static Result IDSetupFileLogging(Int32 maxLevel, String filepath, Int32 mxfilesize)
		{
			if (IDSetupFileLogging_impl != null)
				return IDSetupFileLogging_impl(maxLevel, filepath, mxfilesize);
			else if ((_LoadedVersion != null) && (!(new Version(3, 7, 4, 0) <= _LoadedVersion)))
				return Result.DllFunctionNotAvailable;
			else
				return Result.DllNotLoaded;
		}
		
		public static Result IDDisableFileLogging(String filepath)
		{
			if (IDDisableFileLogging_impl != null)
				return IDDisableFileLogging_impl(filepath);
			else if ((_LoadedVersion != null) && (!(new Version(3, 7, 4, 0) <= _LoadedVersion)))
				return Result.DllFunctionNotAvailable;
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Returns IntPtr.Zero when unbound. The image handle it produces is what the image data
		/// calls and the document input calls take.
		/// </summary>
		public static IntPtr IDCreateImage()
		{
			if (IDCreateImage_impl != null)
				return IDCreateImage_impl();
			else
				return System.IntPtr.Zero;
		}
		
		/// <summary>
		/// All sizes are forwarded as given. The wrapper does not relate size to width, height and
		/// channels, or check size against pData.Length.
		/// </summary>
		public static Result IDImageDataSet(IntPtr hImage, [In]Byte[] pData, Int32 size, Int32 channels, Int32 width, Int32 height)
		{
			if (IDImageDataSet_impl != null)
				return IDImageDataSet_impl(hImage, pData, size, channels, width, height);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Fills a caller-allocated array in place with [Out]. size is forwarded without checking
		/// pData.Length.
		/// </summary>
		public static Result IDImageDataGet(IntPtr hImage, [Out]Byte[] pData, Int32 size)
		{
			if (IDImageDataGet_impl != null)
				return IDImageDataGet_impl(hImage, pData, size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Unlike IDImageDataSet, this passes only the bytes and their count, with no width, height
		/// or channel count.
		/// </summary>
		public static Result IDImageDataImport(IntPtr hImage, [In]Byte[] pData, Int32 size)
		{
			if (IDImageDataImport_impl != null)
				return IDImageDataImport_impl(hImage, pData, size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// ftype is a plain Int32 rather than an enum, so any value reaches the native side. size
		/// comes back by ref.
		/// </summary>
		public static Result IDImageDataExportPrepare(IntPtr hImage, Int32 ftype, ref Int32 size)
		{
			if (IDImageDataExportPrepare_impl != null)
				return IDImageDataExportPrepare_impl(hImage, ftype, ref size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Takes only the handle, a caller array and its size. Any file type chosen through
		/// IDImageDataExportPrepare is not passed again here.
		/// </summary>
		public static Result IDImageDataExportPerform(IntPtr hImage, [Out]Byte[] pData, Int32 size)
		{
			if (IDImageDataExportPerform_impl != null)
				return IDImageDataExportPerform_impl(hImage, pData, size);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Returns IntPtr.Zero when unbound. The document handle it produces is the hDoc that the
		/// document calls below take.
		/// </summary>
		public static IntPtr IDCreateDocument()
		{
			if (IDCreateDocument_impl != null)
				return IDCreateDocument_impl();
			else
				return System.IntPtr.Zero;
		}
		
		/// <summary>
		/// Takes only the document handle and has no version gate.
		/// </summary>
		public static Result IDDocumentClear(IntPtr hDoc)
		{
			if (IDDocumentClear_impl != null)
				return IDDocumentClear_impl(hDoc);
			else
				return Result.DllNotLoaded;
		}
		
		public static Result IDDocumentAddLicense(IntPtr hDoc, String license)
		{
			if (IDDocumentAddLicense_impl != null)
				return IDDocumentAddLicense_impl(hDoc, license);
			else if ((_LoadedVersion != null) && (!(new Version(3, 1, 0, 0) <= _LoadedVersion)))
				return Result.DllFunctionNotAvailable;
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Has no version gate. It has no index parameter, unlike the Ex form below.
		/// </summary>
		public static Result IDDocumentAddInputImage(IntPtr hDoc, IntPtr hImage, LightSource light)
		{
			if (IDDocumentAddInputImage_impl != null)
				return IDDocumentAddInputImage_impl(hDoc, hImage, light);
			else
				return Result.DllNotLoaded;
		}
		
		public static Result IDDocumentAddInputImageEx(IntPtr hDoc, IntPtr hImage, Int32 index, LightSource light)
		{
			if (IDDocumentAddInputImageEx_impl != null)
				return IDDocumentAddInputImageEx_impl(hDoc, hImage, index, light);
			else if ((_LoadedVersion != null) && (!(new Version(3, 1, 0, 0) <= _LoadedVersion)))
				return Result.DllFunctionNotAvailable;
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Returns IntPtr.Zero when unbound. The handle it produces is what IDDocumentAddField
		/// takes.
		/// </summary>
		public static IntPtr IDCreateFieldInfo()
		{
			if (IDCreateFieldInfo_impl != null)
				return IDCreateFieldInfo_impl();
			else
				return System.IntPtr.Zero;
		}
		
		/// <summary>
		/// Both handles are passed by value; the wrapper does not release fieldinfoHandle
		/// afterwards.
		/// </summary>
		public static Result IDDocumentAddField(IntPtr hDoc, IntPtr fieldinfoHandle)
		{
			if (IDDocumentAddField_impl != null)
				return IDDocumentAddField_impl(hDoc, fieldinfoHandle);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Returns IntPtr.Zero when unbound. The handle it produces is what IDDocumentAddValidation
		/// takes.
		/// </summary>
		public static IntPtr IDCreateValidationInfo()
		{
			if (IDCreateValidationInfo_impl != null)
				return IDCreateValidationInfo_impl();
			else
				return System.IntPtr.Zero;
		}
		
		/// <summary>
		/// Same shape as IDDocumentAddField, taking a validation info handle in place of a field
		/// info handle.
		/// </summary>
		public static Result IDDocumentAddValidation(IntPtr hDoc, IntPtr validationinfoHandle)
		{
			if (IDDocumentAddValidation_impl != null)
				return IDDocumentAddValidation_impl(hDoc, validationinfoHandle);
			else
				return Result.DllNotLoaded;
		}
		
		public static Result IDDocumentItemSetRegion(IntPtr documentItemHandle, Int32 x, Int32 y, Int32 width, Int32 height)
		{
			if (IDDocumentItemSetRegion_impl != null)
				return IDDocumentItemSetRegion_impl(documentItemHandle, x, y, width, height);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// All four coordinates come back by ref and keep their initial values when the export is
		/// unbound or the Result signals failure.
		/// </summary>
		public static Result IDDocumentItemGetRegion(IntPtr documentItemHandle, ref Int32 x, ref Int32 y, ref Int32 width, ref Int32 height)
		{
			if (IDDocumentItemGetRegion_impl != null)
				return IDDocumentItemGetRegion_impl(documentItemHandle, ref x, ref y, ref width, ref height);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// The classification state is written back through ref. On DllNotLoaded the caller's value
		/// is unchanged.
		/// </summary>
		public static Result IDDocumentClassifyInput(IntPtr hDoc, ref ClassificationState outClassificationState)
		{
			if (IDDocumentClassifyInput_impl != null)
				return IDDocumentClassifyInput_impl(hDoc, ref outClassificationState);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Returns IntPtr.Zero when unbound. The settings handle it produces is taken by both
		/// IDDocumentPerform and IDDocumentStartAsync.
		/// </summary>
		public static IntPtr IDCreatePerformSettings()
		{
			if (IDCreatePerformSettings_impl != null)
				return IDCreatePerformSettings_impl();
			else
				return System.IntPtr.Zero;
		}
		
		/// <summary>
		/// Takes the same two handles as IDDocumentStartAsync, by value.
		/// </summary>
		public static Result IDDocumentPerform(IntPtr hDoc, IntPtr hSettings)
		{
			if (IDDocumentPerform_impl != null)
				return IDDocumentPerform_impl(hDoc, hSettings);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// The async wrappers that follow only forward their calls. Any ordering between start,
		/// input-finished, abort and wait is left to the native side.
		/// </summary>
		public static Result IDDocumentStartAsync(IntPtr hDoc, IntPtr hSettings)
		{
			if (IDDocumentStartAsync_impl != null)
				return IDDocumentStartAsync_impl(hDoc, hSettings);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// inputFlags is a PerformType value passed by value. Like the other async wrappers, it
		/// returns DllNotLoaded when unbound.
		/// </summary>
		public static Result IDDocumentInputFinishedAsync(IntPtr hDoc, PerformType inputFlags)
		{
			if (IDDocumentInputFinishedAsync_impl != null)
				return IDDocumentInputFinishedAsync_impl(hDoc, inputFlags);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Takes only the document handle; unlike IDDocumentInputFinishedAsync, it has no flags.
		/// </summary>
		public static Result IDDocumentAllInputFinishedAsync(IntPtr hDoc)
		{
			if (IDDocumentAllInputFinishedAsync_impl != null)
				return IDDocumentAllInputFinishedAsync_impl(hDoc);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Takes only the document handle; it returns DllNotLoaded when unbound, like the other
		/// async wrappers.
		/// </summary>
		public static Result IDDocumentAbortAsync(IntPtr hDoc)
		{
			if (IDDocumentAbortAsync_impl != null)
				return IDDocumentAbortAsync_impl(hDoc);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// timeoutMs is forwarded as is. This wrapper adds no timing of its own.
		/// </summary>
		public static Result IDDocumentWaitAsyncComplete(IntPtr hDoc, Int32 timeoutMs)
		{
			if (IDDocumentWaitAsyncComplete_impl != null)
				return IDDocumentWaitAsyncComplete_impl(hDoc, timeoutMs);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Returns IntPtr.Zero when unbound. The event handle it produces is the hEvent that
		/// IDDocumentNextEvent takes.
		/// </summary>
		public static IntPtr IDCreateEvent()
		{
			if (IDCreateEvent_impl != null)
				return IDCreateEvent_impl();
			else
				return System.IntPtr.Zero;
		}
		
		/// <summary>
		/// Returns an EventResult rather than a Result, so the unbound fallback is EventResult.None
		/// instead of DllNotLoaded.
		/// </summary>
		public static EventResult IDDocumentNextEvent(IntPtr hDoc, IntPtr hEvent, Int32 timeout)
		{
			if (IDDocumentNextEvent_impl != null)
				return IDDocumentNextEvent_impl(hDoc, hEvent, timeout);
			else
				return EventResult.None;
		}
		
		/// <summary>
		/// The item is named by a wide string, and hImage is passed by value, so it must already
		/// exist, for example from IDCreateImage.
		/// </summary>
		public static Result IDDocumentImageGet(IntPtr hDoc, [MarshalAs(UnmanagedType.LPWStr)]String item, LightSource light, IntPtr hImage)
		{
			if (IDDocumentImageGet_impl != null)
				return IDDocumentImageGet_impl(hDoc, item, light, hImage);
			else
				return Result.DllNotLoaded;
		}
		
		public static Result IDDocumentImageGetEx(IntPtr hDoc, IntPtr hItem, LightSource light, IntPtr hImage)
		{
			if (IDDocumentImageGetEx_impl != null)
				return IDDocumentImageGetEx_impl(hDoc, hItem, light, hImage);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// The handle delegate is turned into a native function pointer. If the native side keeps
		/// it after this returns, the caller must keep the delegate reachable for as long as it may
		/// be called. scope and ctx are passed through as opaque pointers.
		/// </summary>
		public static Result IDSetCustomInterface(IntPtr scope, CustomInterfaceType type, IDCustomFunction handle, IntPtr ctx)
		{
			if (IDSetCustomInterface_impl != null)
				return IDSetCustomInterface_impl(scope, type, handle, ctx);
			else
				return Result.DllNotLoaded;
		}
		
		public static Result IDImageClassify(IntPtr imageHandle, ref ClassificationState classificationState)
		{
			if (IDImageClassify_impl != null)
				return IDImageClassify_impl(imageHandle, ref classificationState);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Has the same signature and fallback as IDImageClassify.
		/// </summary>
		public static Result IDImagePerformMRZ(IntPtr imageHandle, ref ClassificationState classificationState)
		{
			if (IDImagePerformMRZ_impl != null)
				return IDImagePerformMRZ_impl(imageHandle, ref classificationState);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Both names are passed as wide strings, and the outcome is reported only through the
		/// Result value.
		/// </summary>
		public static Result IDCheckClassnames([MarshalAs(UnmanagedType.LPWStr)]String first, [MarshalAs(UnmanagedType.LPWStr)]String second)
		{
			if (IDCheckClassnames_impl != null)
				return IDCheckClassnames_impl(first, second);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Same parameters and fallback as IDImageClassnames' sibling IDCheckClassnames; gated at
		/// 3.2.0.0.
		/// </summary>
		public static Result IDCheckClassnamePages([MarshalAs(UnmanagedType.LPWStr)]String first, [MarshalAs(UnmanagedType.LPWStr)]String second)
		{
			if (IDCheckClassnamePages_impl != null)
				return IDCheckClassnamePages_impl(first, second);
			else
				return Result.DllNotLoaded;
		}
		
		/// <summary>
		/// Neither array carries [In] or [Out]; both are forwarded with their lengths unchecked
		/// against width, height or channels. checkBlurry is an Int32 flag, and imageHandle is
		/// passed by value.
		/// </summary>
		public static Result IDCropDocument(Byte[] buffer, Int32 width, Int32 height, Int32 channels, Int32 checkBlurry, Int32[] points, IntPtr imageHandle)
		{
			if (IDCropDocument_impl != null)
				return IDCropDocument_impl(buffer, width, height, channels, checkBlurry, points, imageHandle);
			else
				return Result.DllNotLoaded;
		}
		
		// IDAddLicense.
		private delegate Result IDAddLicenseDelegate([MarshalAs(UnmanagedType.LPWStr)]String license);
		/// <summary>
		/// Every private delegate field below starts null and is assigned only in LoadDelegates;
		/// each wrapper tests its own field for null.
		/// </summary>
		private static IDAddLicenseDelegate IDAddLicense_impl;
		
		// IDCheckClassnamePages.
		private delegate Result IDCheckClassnamePagesDelegate([MarshalAs(UnmanagedType.LPWStr)]String first, [MarshalAs(UnmanagedType.LPWStr)]String second);
		private static IDCheckClassnamePagesDelegate IDCheckClassnamePages_impl;
		
		// IDCheckClassnames.
		private delegate Result IDCheckClassnamesDelegate([MarshalAs(UnmanagedType.LPWStr)]String first, [MarshalAs(UnmanagedType.LPWStr)]String second);
		private static IDCheckClassnamesDelegate IDCheckClassnames_impl;
		
		// IDCreateDocument.
		private delegate IntPtr IDCreateDocumentDelegate();
		private static IDCreateDocumentDelegate IDCreateDocument_impl;
		
		// IDCreateEvent.
		private delegate IntPtr IDCreateEventDelegate();
		private static IDCreateEventDelegate IDCreateEvent_impl;
		
		// IDCreateFieldInfo.
		private delegate IntPtr IDCreateFieldInfoDelegate();
		private static IDCreateFieldInfoDelegate IDCreateFieldInfo_impl;
		
		// IDCreateImage.
		private delegate IntPtr IDCreateImageDelegate();
		private static IDCreateImageDelegate IDCreateImage_impl;
		
		// IDCreateList.
		private delegate IntPtr IDCreateListDelegate();
		private static IDCreateListDelegate IDCreateList_impl;
		
		// IDCreateListObj.
		private delegate IntPtr IDCreateListObjDelegate();
		private static IDCreateListObjDelegate IDCreateListObj_impl;
		
		// IDCreateMapObj.
		private delegate IntPtr IDCreateMapObjDelegate();
		private static IDCreateMapObjDelegate IDCreateMapObj_impl;
		
		// IDCreatePerformSettings.
		private delegate IntPtr IDCreatePerformSettingsDelegate();
		private static IDCreatePerformSettingsDelegate IDCreatePerformSettings_impl;
		
		// IDCreateValidationInfo.
		private delegate IntPtr IDCreateValidationInfoDelegate();
		private static IDCreateValidationInfoDelegate IDCreateValidationInfo_impl;
		
		// IDCropDocument.
		private delegate Result IDCropDocumentDelegate(Byte[] buffer, Int32 width, Int32 height, Int32 channels, Int32 checkBlurry, Int32[] points, IntPtr imageHandle);
		/// <summary>
		/// Set to null by LoadDelegates whenever the given version is below 3.2.0.0.
		/// </summary>
		private static IDCropDocumentDelegate IDCropDocument_impl;		// Defines a callback type. Note that it includes the calling convention.
		/// <summary>
		/// Public so that callers can create instances to pass to IDSetCustomInterface. All three
		/// arguments arrive as raw pointers, and the Result returned from the managed method goes
		/// back to the native caller.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		public delegate Result IDCustomFunction(IntPtr ctx, IntPtr sender, IntPtr datahandle);
		
		// IDDestroyHandle.
		private delegate Result IDDestroyHandleDelegate(IntPtr hObject);
		private static IDDestroyHandleDelegate IDDestroyHandle_impl;
		
		// IDDisableFileLogging.
		private delegate Result IDDisableFileLoggingDelegate(String filepath);
		private static IDDisableFileLoggingDelegate IDDisableFileLogging_impl;
		
		// IDDisableLogging.
		private delegate Result IDDisableLoggingDelegate();
		private static IDDisableLoggingDelegate IDDisableLogging_impl;
		
		// IDDocumentAbortAsync.
		private delegate Result IDDocumentAbortAsyncDelegate(IntPtr hDoc);
		private static IDDocumentAbortAsyncDelegate IDDocumentAbortAsync_impl;
		
		// IDDocumentAddField.
		private delegate Result IDDocumentAddFieldDelegate(IntPtr hDoc, IntPtr fieldinfoHandle);
		private static IDDocumentAddFieldDelegate IDDocumentAddField_impl;
		
		// IDDocumentAddInputImage.
		private delegate Result IDDocumentAddInputImageDelegate(IntPtr hDoc, IntPtr hImage, LightSource light);
		private static IDDocumentAddInputImageDelegate IDDocumentAddInputImage_impl;
		
		// IDDocumentAddInputImageEx.
		private delegate Result IDDocumentAddInputImageExDelegate(IntPtr hDoc, IntPtr hImage, Int32 index, LightSource light);
		/// <summary>
		/// Set to null by LoadDelegates whenever the given version is below 3.1.0.0.
		/// </summary>
		private static IDDocumentAddInputImageExDelegate IDDocumentAddInputImageEx_impl;
		
		// IDDocumentAddLicense.
		private delegate Result IDDocumentAddLicenseDelegate(IntPtr hDoc, [MarshalAs(UnmanagedType.LPWStr)]String key);
		/// <summary>
		/// The parameter is named key here but license in the wrapper. Only position and type
		/// matter to the call, so the string is passed unchanged.
		/// </summary>
		private static IDDocumentAddLicenseDelegate IDDocumentAddLicense_impl;
		
		// IDDocumentAddValidation.
		private delegate Result IDDocumentAddValidationDelegate(IntPtr hDoc, IntPtr validationinfoHandle);
		private static IDDocumentAddValidationDelegate IDDocumentAddValidation_impl;
		
		// IDDocumentAllInputFinishedAsync.
		private delegate Result IDDocumentAllInputFinishedAsyncDelegate(IntPtr hDoc);
		private static IDDocumentAllInputFinishedAsyncDelegate IDDocumentAllInputFinishedAsync_impl;
		
		// IDDocumentClassifyInput.
		private delegate Result IDDocumentClassifyInputDelegate(IntPtr hDoc, ref ClassificationState ClassificationState);
		/// <summary>
		/// The capitalized parameter name differs from the wrapper's outClassificationState, but
		/// only position and type matter to the call.
		/// </summary>
		private static IDDocumentClassifyInputDelegate IDDocumentClassifyInput_impl;
		
		// IDDocumentClear.
		private delegate Result IDDocumentClearDelegate(IntPtr hDoc);
		private static IDDocumentClearDelegate IDDocumentClear_impl;
		
		// IDDocumentImageGet.
		private delegate Result IDDocumentImageGetDelegate(IntPtr hDoc, [MarshalAs(UnmanagedType.LPWStr)]String item, LightSource light, IntPtr hImage);
		private static IDDocumentImageGetDelegate IDDocumentImageGet_impl;
		
		// IDDocumentImageGetEx.
		private delegate Result IDDocumentImageGetExDelegate(IntPtr hDoc, IntPtr hItem, LightSource light, IntPtr hImage);
		private static IDDocumentImageGetExDelegate IDDocumentImageGetEx_impl;
		
		// IDDocumentInputFinishedAsync.
		private delegate Result IDDocumentInputFinishedAsyncDelegate(IntPtr hDoc, PerformType inputFlags);
		private static IDDocumentInputFinishedAsyncDelegate IDDocumentInputFinishedAsync_impl;
		
		// IDDocumentItemGetRegion.
		private delegate Result IDDocumentItemGetRegionDelegate(IntPtr documentItemHandle, ref Int32 x, ref Int32 y, ref Int32 width, ref Int32 height);
		private static IDDocumentItemGetRegionDelegate IDDocumentItemGetRegion_impl;
		
		// IDDocumentItemSetRegion.
		private delegate Result IDDocumentItemSetRegionDelegate(IntPtr documentItemHandle, Int32 x, Int32 y, Int32 width, Int32 height);
		private static IDDocumentItemSetRegionDelegate IDDocumentItemSetRegion_impl;
		
		// IDDocumentNextEvent.
		private delegate EventResult IDDocumentNextEventDelegate(IntPtr hDoc, IntPtr hEvent, Int32 timeout);
		/// <summary>
		/// This is the only delegate here that returns EventResult, which is why its wrapper falls
		/// back to EventResult.None.
		/// </summary>
		private static IDDocumentNextEventDelegate IDDocumentNextEvent_impl;
		
		// IDDocumentPerform.
		private delegate Result IDDocumentPerformDelegate(IntPtr hDoc, IntPtr hSettings);
		private static IDDocumentPerformDelegate IDDocumentPerform_impl;
		
		// IDDocumentStartAsync.
		private delegate Result IDDocumentStartAsyncDelegate(IntPtr hDoc, IntPtr hSettings);
		private static IDDocumentStartAsyncDelegate IDDocumentStartAsync_impl;
		
		// IDDocumentWaitAsyncComplete.
		private delegate Result IDDocumentWaitAsyncCompleteDelegate(IntPtr hDoc, Int32 timeoutMs);
		private static IDDocumentWaitAsyncCompleteDelegate IDDocumentWaitAsyncComplete_impl;
		
		// IDGetLastErrorMessage.
		private delegate Result IDGetLastErrorMessageDelegate([MarshalAs(UnmanagedType.LPWStr)]StringBuilder message, Int32 size);
		private static IDGetLastErrorMessageDelegate IDGetLastErrorMessage_impl;
		
		// IDGetLastErrorMessageSize.
		private delegate Result IDGetLastErrorMessageSizeDelegate(ref Int32 size);
		/// <summary>
		/// This field and its message counterpart below are bound unconditionally, so error text
		/// can still be retrieved from modules too old for the gated exports.
		/// </summary>
		private static IDGetLastErrorMessageSizeDelegate IDGetLastErrorMessageSize_impl;
		
		// IDGetLicenseInfo.
		private delegate Result IDGetLicenseInfoDelegate([MarshalAs(UnmanagedType.LPWStr)]StringBuilder info, Int32 size);
		private static IDGetLicenseInfoDelegate IDGetLicenseInfo_impl;
		
		// IDGetLicenseInfoSize.
		private delegate Result IDGetLicenseInfoSizeDelegate(ref Int32 size);
		private static IDGetLicenseInfoSizeDelegate IDGetLicenseInfoSize_impl;
		
		// IDGetVersion.
		private delegate Int64 IDGetVersionDelegate();
		/// <summary>
		/// This is the only delegate here returning Int64, which is why its wrapper falls back to
		/// 0.
		/// </summary>
		private static IDGetVersionDelegate IDGetVersion_impl;
		
		// IDImageClassify.
		private delegate Result IDImageClassifyDelegate(IntPtr imageHandle, ref ClassificationState classificationState);
		private static IDImageClassifyDelegate IDImageClassify_impl;
		
		// IDImageDataExportPerform.
		private delegate Result IDImageDataExportPerformDelegate(IntPtr hImage, [Out]Byte[] pData, Int32 size);
		private static IDImageDataExportPerformDelegate IDImageDataExportPerform_impl;
		
		// IDImageDataExportPrepare.
		private delegate Result IDImageDataExportPrepareDelegate(IntPtr hImage, Int32 ftype, ref Int32 size);
		private static IDImageDataExportPrepareDelegate IDImageDataExportPrepare_impl;
		
		// IDImageDataGet.
		private delegate Result IDImageDataGetDelegate(IntPtr hImage, [Out]Byte[] pData, Int32 size);
		private static IDImageDataGetDelegate IDImageDataGet_impl;
		
		// IDImageDataImport.
		private delegate Result IDImageDataImportDelegate(IntPtr hImage, [In]Byte[] pData, Int32 size);
		private static IDImageDataImportDelegate IDImageDataImport_impl;
		
		// IDImageDataSet.
		private delegate Result IDImageDataSetDelegate(IntPtr hImage, [In]Byte[] pData, Int32 size, Int32 channels, Int32 width, Int32 height);
		private static IDImageDataSetDelegate IDImageDataSet_impl;
		
		// IDImagePerformMRZ.
		private delegate Result IDImagePerformMRZDelegate(IntPtr imageHandle, ref ClassificationState classificationState);
		private static IDImagePerformMRZDelegate IDImagePerformMRZ_impl;
		
		// IDInitialize.
		private delegate Result IDInitializeDelegate();
		private static IDInitializeDelegate IDInitialize_impl;
		
		// IDListGetString.
		private delegate Result IDListGetStringDelegate(IntPtr hList, Int32 index, [MarshalAs(UnmanagedType.LPWStr)]StringBuilder value, Int32 size);
		private static IDListGetStringDelegate IDListGetString_impl;
		
		// IDListGetStringSize.
		private delegate Result IDListGetStringSizeDelegate(IntPtr hList, Int32 index, ref Int32 size);
		/// <summary>
		/// Bound for every version, together with the matching string getter.
		/// </summary>
		private static IDListGetStringSizeDelegate IDListGetStringSize_impl;				// Defines a callback type. Note that it includes the calling convention.
		/// <summary>
		/// Public so that callers can create instances to pass to IDSetupLogging. message is
		/// marshaled from a wide string into a managed string on each call, and context comes in as
		/// an opaque pointer.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		public delegate void IDLogHandler(Int32 logLevel, [MarshalAs(UnmanagedType.LPWStr)]String message, IntPtr context);
		
		// IDObjectEnumPropertyKeys.
		private delegate Result IDObjectEnumPropertyKeysDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, IntPtr hList, ref Int32 count);
		private static IDObjectEnumPropertyKeysDelegate IDObjectEnumPropertyKeys_impl;
		
		// IDObjectEnumPropertySubKeys.
		private delegate Result IDObjectEnumPropertySubKeysDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, IntPtr hList, ref Int32 count);
		private static IDObjectEnumPropertySubKeysDelegate IDObjectEnumPropertySubKeys_impl;
		
		// IDObjectGetIndexedMapObj.
		private delegate Result IDObjectGetIndexedMapObjDelegate(IntPtr lObject, Int32 index, IntPtr maphandle);
		private static IDObjectGetIndexedMapObjDelegate IDObjectGetIndexedMapObj_impl;
		
		// IDObjectGetIndexedStringPtr.
		private delegate Result IDObjectGetIndexedStringPtrDelegate(IntPtr lObject, Int32 index, ref IntPtr value, ref Int32 size);
		private static IDObjectGetIndexedStringPtrDelegate IDObjectGetIndexedStringPtr_impl;
		
		// IDObjectGetInfo.
		private delegate Result IDObjectGetInfoDelegate(IntPtr hObject, ref ItemType type, ref Int32 count);
		/// <summary>
		/// One of the few getters that takes no key; it reads the type and count of the object
		/// itself.
		/// </summary>
		private static IDObjectGetInfoDelegate IDObjectGetInfo_impl;
		
		// IDObjectGetKeyPtr.
		private delegate Result IDObjectGetKeyPtrDelegate(IntPtr hObject, Int32 index, ref IntPtr key, ref Int32 size);
		private static IDObjectGetKeyPtrDelegate IDObjectGetKeyPtr_impl;
		
		// IDObjectGetList.
		private delegate Result IDObjectGetListDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, IntPtr hList, ref Int32 count);
		private static IDObjectGetListDelegate IDObjectGetList_impl;
		
		// IDObjectGetPropertyBLOB.
		private delegate Result IDObjectGetPropertyBLOBDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, [Out]Byte[] value, Int32 size);
		private static IDObjectGetPropertyBLOBDelegate IDObjectGetPropertyBLOB_impl;
		
		// IDObjectGetPropertyBLOBPtr.
		private delegate Result IDObjectGetPropertyBLOBPtrDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref IntPtr value, ref Int32 size);
		private static IDObjectGetPropertyBLOBPtrDelegate IDObjectGetPropertyBLOBPtr_impl;
		
		// IDObjectGetPropertyBLOBSize.
		private delegate Result IDObjectGetPropertyBLOBSizeDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref Int32 size);
		private static IDObjectGetPropertyBLOBSizeDelegate IDObjectGetPropertyBLOBSize_impl;
		
		// IDObjectGetPropertyBool.
		private delegate Result IDObjectGetPropertyBoolDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref Int32 value);
		private static IDObjectGetPropertyBoolDelegate IDObjectGetPropertyBool_impl;
		
		// IDObjectGetPropertyDouble.
		private delegate Result IDObjectGetPropertyDoubleDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref Double value);
		private static IDObjectGetPropertyDoubleDelegate IDObjectGetPropertyDouble_impl;
		
		// IDObjectGetPropertyInfo.
		private delegate Result IDObjectGetPropertyInfoDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref ItemType type, ref Int32 count);
		private static IDObjectGetPropertyInfoDelegate IDObjectGetPropertyInfo_impl;
		
		// IDObjectGetPropertyInt.
		private delegate Result IDObjectGetPropertyIntDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref Int32 value);
		private static IDObjectGetPropertyIntDelegate IDObjectGetPropertyInt_impl;
		
		// IDObjectGetPropertyJson.
		private delegate Result IDObjectGetPropertyJsonDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, [MarshalAs(UnmanagedType.LPWStr)]StringBuilder value, Int32 size);
		private static IDObjectGetPropertyJsonDelegate IDObjectGetPropertyJson_impl;
		
		// IDObjectGetPropertyJsonSize.
		private delegate Result IDObjectGetPropertyJsonSizeDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref Int32 size);
		private static IDObjectGetPropertyJsonSizeDelegate IDObjectGetPropertyJsonSize_impl;
		
		// IDObjectGetPropertyListObj.
		private delegate Result IDObjectGetPropertyListObjDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, IntPtr listhandle);
		private static IDObjectGetPropertyListObjDelegate IDObjectGetPropertyListObj_impl;
		
		// IDObjectGetPropertyMapObj.
		private delegate Result IDObjectGetPropertyMapObjDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, IntPtr maphandle);
		private static IDObjectGetPropertyMapObjDelegate IDObjectGetPropertyMapObj_impl;
		
		// IDObjectGetPropertyString.
		private delegate Result IDObjectGetPropertyStringDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, [MarshalAs(UnmanagedType.LPWStr)]StringBuilder value, Int32 size);
		private static IDObjectGetPropertyStringDelegate IDObjectGetPropertyString_impl;
		
		// IDObjectGetPropertyStringPtr.
		private delegate Result IDObjectGetPropertyStringPtrDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref IntPtr value, ref Int32 size);
		private static IDObjectGetPropertyStringPtrDelegate IDObjectGetPropertyStringPtr_impl;
		
		// IDObjectGetPropertyStringSize.
		private delegate Result IDObjectGetPropertyStringSizeDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, ref Int32 size);
		private static IDObjectGetPropertyStringSizeDelegate IDObjectGetPropertyStringSize_impl;
		
		// IDObjectSetIndexedString.
		private delegate Result IDObjectSetIndexedStringDelegate(IntPtr lObject, Int32 index, [MarshalAs(UnmanagedType.LPWStr)]String value, Int32 size);
		private static IDObjectSetIndexedStringDelegate IDObjectSetIndexedString_impl;
		
		// IDObjectSetPropertyBLOB.
		private delegate Result IDObjectSetPropertyBLOBDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, [In]Byte[] value, Int32 size);
		private static IDObjectSetPropertyBLOBDelegate IDObjectSetPropertyBLOB_impl;
		
		// IDObjectSetPropertyBool.
		private delegate Result IDObjectSetPropertyBoolDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, Int32 value);
		private static IDObjectSetPropertyBoolDelegate IDObjectSetPropertyBool_impl;
		
		// IDObjectSetPropertyDouble.
		private delegate Result IDObjectSetPropertyDoubleDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, Double value);
		private static IDObjectSetPropertyDoubleDelegate IDObjectSetPropertyDouble_impl;
		
		// IDObjectSetPropertyInt.
		private delegate Result IDObjectSetPropertyIntDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, Int32 value);
		private static IDObjectSetPropertyIntDelegate IDObjectSetPropertyInt_impl;
		
		// IDObjectSetPropertyJson.
		private delegate Result IDObjectSetPropertyJsonDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, [MarshalAs(UnmanagedType.LPWStr)]String value, Int32 size);
		private static IDObjectSetPropertyJsonDelegate IDObjectSetPropertyJson_impl;
		
		// IDObjectSetPropertyListObj.
		private delegate Result IDObjectSetPropertyListObjDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, IntPtr listhandle);
		private static IDObjectSetPropertyListObjDelegate IDObjectSetPropertyListObj_impl;
		
		// IDObjectSetPropertyMapObj.
		private delegate Result IDObjectSetPropertyMapObjDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, IntPtr maphandle);
		private static IDObjectSetPropertyMapObjDelegate IDObjectSetPropertyMapObj_impl;
		
		// IDObjectSetPropertyString.
		private delegate Result IDObjectSetPropertyStringDelegate(IntPtr hObject, [MarshalAs(UnmanagedType.LPWStr)]String key, [MarshalAs(UnmanagedType.LPWStr)]String value, Int32 size);
		private static IDObjectSetPropertyStringDelegate IDObjectSetPropertyString_impl;
		
		// IDSetCustomInterface.
		private delegate Result IDSetCustomInterfaceDelegate(IntPtr scope, CustomInterfaceType type, IDCustomFunction handle, IntPtr ctx);
		/// <summary>
		/// Bound for every version; its handle parameter uses the public IDCustomFunction callback
		/// type.
		/// </summary>
		private static IDSetCustomInterfaceDelegate IDSetCustomInterface_impl;
		
		// IDSetupFileLogging.
		private delegate Result IDSetupFileLoggingDelegate(Int32 maxLevel, String filepath, Int32 maxfilesize);
		/// <summary>
		/// Set to null by LoadDelegates whenever the given version is below 3.7.4.0. Its filepath
		/// string carries no MarshalAs.
		/// </summary>
		private static IDSetupFileLoggingDelegate IDSetupFileLogging_impl;
		
		// IDSetupLogging.
		private delegate Result IDSetupLoggingDelegate(Int32 maxLoglevel, IDLogHandler handler, IntPtr context);
		/// <summary>
		/// Bound for every version; its handler parameter uses the public IDLogHandler callback
		/// type.
		/// </summary>
		private static IDSetupLoggingDelegate IDSetupLogging_impl;
		
		// IDTerminate.
		private delegate Result IDTerminateDelegate();
		/// <summary>
		/// Bound for every version. Calling it through IDTerminate leaves this and every other
		/// field assigned.
		/// </summary>
		private static IDTerminateDelegate IDTerminate_impl;
	}

}
