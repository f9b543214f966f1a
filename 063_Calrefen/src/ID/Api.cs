using System;
using System.Linq;
using Calrefen.ID.CustomInterface;

namespace Calrefen.ID {
	/// <summary>
	/// The IDKit API.
	/// </summary>
	/// <remarks>See the Programming Guide and the API Reference for an introduction and more detailed descriptions of these methods.</remarks>
	public class Api {

		/// <summary>
		/// A static field keeps the delegate passed to native code alive. Without it the GC could
		/// collect the delegate while the native side still calls it.
		/// </summary>
		static IDNativeGenerated.IDLogHandler _logProxyDelegate = null;
		static LogHandler _CustomHandler = null;
		static CustomInterfaceStore _CustInterfaceStore = new CustomInterfaceStore(IntPtr.Zero);

		/// <summary>
		/// Initializes the <see cref="Api"/> class.
		/// </summary>
		/// <exception cref="System.SystemException">Thrown for unsupported architectures.</exception>
		static Api() {
			if (IntPtr.Size == 8) {
				//x64;
			} else {
				throw new SystemException("No 64-bit process");
			}

			IDNative.LoadEmbeddedDlls(null, null);
		}

		/// <summary>
		/// Initialize IDKit.
		/// </summary>
		/// <remarks>
		/// Initializes IDKit and if the functionality is permitted in your license agreement, loads the corresponding libraries into memory.
		/// </remarks>
		/// <exception cref="IDException">Thrown in case of an error (e.g. DLL currently not loadable)</exception>
		public static void Initialize() {
			Helper.Assert(IDNativeGenerated.IDInitialize());
			// Legacy mode is switched on after every successful Initialize, which overrides any
			// earlier setting.
			LegacyMode = true;
		}

		/// <summary>
		/// Terminate IDKit.
		/// </summary>
		/// <remarks>Frees any internal resources.</remarks>
		/// <exception cref="IDException">Thrown in case of an error (e.g. IDKit not initialized)</exception>
		public static void Terminate() {
			Helper.Assert(IDNativeGenerated.IDTerminate());
		}

		#region properties
		/// <summary>
		/// Get a string from IDKit.
		/// </summary>
		/// <param name="key">The key</param>
		/// <remarks>Get an IDKit string from IDKit.</remarks>
		/// <returns>The string value for the given key if it exists, throws an exception if not</returns>
		/// <exception cref="IDException">Thrown if the requested property key does not exist or it could not be fetched</exception>
		public static string GetPropertyString(string key) {
			// IntPtr.Zero addresses the global API object, not a document.
			return Helper.IDObjectGetPropertyStringEx(IntPtr.Zero, key);
		}

		/// <summary>
		/// Get a BLOB from IDKit.
		/// </summary>
		/// <param name="key">The key</param>
		/// <remarks>Get an IDKit BLOB from IDKit.</remarks>
		/// <returns>The BLOB value for the given key if it exists, throws an exception if not</returns>
		/// <exception cref="IDException">Thrown if the requested property key does not exist or it could not be fetched</exception>
		public static byte[] GetPropertyBlob(string key) {
			return Helper.IDObjectGetPropertyBLOBEx(IntPtr.Zero, key);
		}

		/// <summary>
		/// Gets an int property from IDKit.
		/// </summary>
		/// <param name="key">The key to get</param>
		/// <returns>The int value for the given key if it exists, null otherwise</returns>
		public static int? GetPropertyInt(string key) {
			return Helper.IDObjectGetPropertyIntEx(IntPtr.Zero, key);
		}

		/// <summary>
		/// Gets an <see cref="int"/> property from IDKit.
		/// </summary>
		/// <param name="key">The key to get</param>
		/// <param name="defaultvalue">The default value</param>
		/// <returns>Returns the value of the property as int or the default value if it does not exist</returns>
		/// <exception cref="IDException">Thrown if the requested property key is not of type int</exception>
		public static int GetPropertyInt(string key, int defaultvalue) {
			return Helper.IDObjectGetPropertyIntEx(IntPtr.Zero, key, defaultvalue);
		}

		/// <summary>
		/// Sets a <see cref="string"/> property on IDKit.
		/// </summary>
		/// <param name="key">The IDKit property key.</param>
		/// <param name="value">The property value.</param>
		/// <exception cref="IDException">Thrown the property could not be set</exception>
		public static void SetProperty(string key, string value) {
			Helper.IDObjectSetPropertyEx(IntPtr.Zero, key, value);
		}

		/// <summary>
		/// Sets a <see cref="byte"/>[] property on IDKit.
		/// </summary>
		/// <param name="key">The IDKit property key.</param>
		/// <param name="value">The property value.</param>
		/// <exception cref="IDException">Thrown the property could not be set</exception>
		public static void SetProperty(string key, byte[] value) {
			Helper.IDObjectSetPropertyEx(IntPtr.Zero, key, value);
		}

		/// <summary>
		/// Sets an <see cref="int"/> property on IDKit.
		/// </summary>
		/// <param name="key">The IDKit property key.</param>
		/// <param name="value">The property value.</param>
		/// <exception cref="IDException">Thrown the property could not be set</exception>
		public static void SetProperty(string key, int value) {
			Helper.IDObjectSetPropertyEx(IntPtr.Zero, key, value);
		}

		/// <summary>
		/// Sets parameters by JSON on IDKit.
		/// </summary>
		/// <param name="key">The IDKit JSON key.</param>
		/// <param name="json">The JSON to set.</param>
		/// <exception cref="IDException">Thrown the JSON could not be set</exception>
		public static void SetPropertyJson(string key, string json) {
			Helper.IDObjectSetPropertyJsonEx(IntPtr.Zero, key, json);
		}

		/// <summary>
		/// Gets the version of IDKit.dll
		/// </summary>
		/// <value>The IDKit.dll version</value>
		public static string DllVersion {
			get {
				return Helper.IDObjectGetPropertyStringEx(IntPtr.Zero, "DllVersion");
			}
		}

		/// <summary>
		/// Returns the build date and time of IDKit.dll in format Mon DD YYYY HH:MM:SS
		/// </summary>
		/// <value>Build datetime</value>
		public static string DllDatetime {
			get {
				return Helper.IDObjectGetPropertyStringEx(IntPtr.Zero, "DllDatetime");
			}
		}
		/// <summary>
		/// The versionstring of IDKit.
		/// </summary>
		/// <value>The IDKit version</value>
		public static string LibraryVersion {
			get {
				return Helper.IDObjectGetPropertyStringEx(IntPtr.Zero, "LibraryVersion");
			}
		}

		/// <summary>
		/// Determines whether it is allowed to print the confidential log ecen if Debugmode is not activated.
		/// </summary>
		/// <remarks>Determines whether log messages will be logged.</remarks>
		/// <value><c>true</c> if [allow confidential log]; otherwise, <c>false</c>.</value>
		public static bool AllowConfidentialLog {
			get {
				return Helper.IDObjectGetPropertyBoolEx(IntPtr.Zero, "AllowConfidentialLog", false);
			}
		}
		/// <summary>
		/// Gets or sets the default pixel per meter in horzontal orientation.
		/// </summary>
		/// <value>The default pixel per meter horizontal.</value>
		public static int DefaultPixelPerMeterHorizontal {
			get {
				return Helper.IDObjectGetPropertyIntEx(IntPtr.Zero, "DefaultPixelPerMeterHorizontal", 0);
			}
			set {
				Helper.IDObjectSetPropertyEx(IntPtr.Zero, "DefaultPixelPerMeterHorizontal", value);
			}
		}
		/// <summary>
		/// Gets or sets the default pixel per meter in vertical orientation.
		/// </summary>
		/// <value>The default pixel per meter vertical.</value>
		public static int DefaultPixelPerMeterVertical {
			get {
				return Helper.IDObjectGetPropertyIntEx(IntPtr.Zero, "DefaultPixelPerMeterVertical", 0);
			}
			set {
				Helper.IDObjectSetPropertyEx(IntPtr.Zero, "DefaultPixelPerMeterVertical", value);
			}
		}
		/// <summary>
		/// Gets or sets the OCR line separator.
		/// </summary>
		/// <value>The OCR line separator.</value>
		public static string OcrLineSeparator {
			get {
				return Helper.IDObjectGetPropertyStringEx(IntPtr.Zero, "OcrLineSeparator");
			}
			set {
				Helper.IDObjectSetPropertyEx(IntPtr.Zero, "OcrLineSeparator", value);
			}
		}
		/// <summary>
		/// Get the current session id.
		/// </summary>
		/// <value>The session id.</value>
		public static string SessionID {
			get {
				return Helper.IDObjectGetPropertyStringEx(IntPtr.Zero, "SessionID");
			}
		}
		/// <summary>
		/// Set the license key.
		/// </summary>
		/// <value>The license key</value>
		public static string License {
			set {
				Helper.IDObjectSetPropertyEx(IntPtr.Zero, "License", value);
			}
		}
		/// <summary>
		/// Gets the API version number of IDKit.
		/// </summary>
		/// <value>The version number.</value>
		public static long Version {
			get {
				return IDNativeGenerated.IDGetVersion();
			}
		}
		/// <summary>
		/// Gets the license information.
		/// </summary>
		/// <value>The license information.</value>
		public static string LicenseInfos {
			get {
				return Helper.IDGetLicenseInfoEx();

			}
		}
		/// <summary>
		/// Obsolete. gets or sets a value indicating whether [legacy mode].
		/// </summary>
		/// <value><c>true</c> if [legacy mode]; otherwise, <c>false</c>.</value>
		public static bool LegacyMode {
			get {
				return Helper.IDObjectGetPropertyBoolEx(IntPtr.Zero, "LegacyMode", false);
			}
			set {
				Helper.IDObjectSetPropertyEx(IntPtr.Zero, "LegacyMode", value);
			}
		}

		/// <summary>
		/// Gets the properties of the ApiHandle.
		/// </summary>
		/// <value>The properties of the ApiHandle.</value>
		public static string Properties {
			get {
				// An empty key returns all API properties as JSON.
				return Helper.IDObjectGetPropertyJsonEx(IntPtr.Zero, "");
			}
		}
		#endregion

		#region Logging

		/// <summary>
		/// Passes native log calls to the user handler. The native level integer is cast straight
		/// to LogLevel.
		/// </summary>
		private static void _logProxy(int logLevel, string message, IntPtr context) {
			if (_CustomHandler != null) {
				_CustomHandler((LogLevel)logLevel, message);
			}
		}

		/// <summary>
		/// Setup logging.
		/// </summary>
		/// <param name="l">The log level</param>
		/// <param name="logHandler">The callback used for logging</param>
		/// <remarks>Setup a log handler. See section CalrefenProcessLogHandler for further details.</remarks>
		public static void SetupLogging(LogLevel l, LogHandler logHandler) {
			// Passing null turns logging off by setting level None and no callback. Unlike
			// DisableLogging, the native result code is not checked here.
			_CustomHandler = logHandler;

			if (_CustomHandler != null) {
				_logProxyDelegate = _logProxy;
				IDNativeGenerated.IDSetupLogging((int)l, _logProxyDelegate, IntPtr.Zero);
			} else {
				_logProxyDelegate = null;
				IDNativeGenerated.IDSetupLogging((int)LogLevel.None, _logProxyDelegate, IntPtr.Zero);

			}
		}

		/// <summary>
		/// Stops the logging process.
		/// </summary>
		/// <remarks>Should be called, e.g. before freeing the logging objects.</remarks>
		public static void DisableLogging() {
			Helper.Assert(IDNativeGenerated.IDDisableLogging());
		}

		/// <summary>
		/// Setup logging to a logfile.
		/// </summary>
		/// <param name="loglevel">The desired log level.</param>
		/// <param name="filepath">The file path.</param>
		/// <param name="maxfilesize">Maximum size of the file.</param>
		public static void SetupFileLogging(LogLevel loglevel, string filepath, int maxfilesize = 10485760) {
			// The default maximum size is 10 MiB, that is 10485760 = 10*1024*1024 bytes. The
			// native result is ignored.
			IDNativeGenerated.IDSetupFileLogging((int)loglevel, filepath, maxfilesize);
		}

		/// <summary>
		/// Disables logging to a file.
		/// </summary>
		/// <param name="filepath">The file path.</param>
		public static void DisableFileLogging(string filepath) {
			IDNativeGenerated.IDDisableFileLogging(filepath);
		}

		#endregion

		/// <summary>
		/// Sets a function implemented by the IDKit user that will be registered for a custom interface type.
		/// </summary>
		/// <param name="type">The interface-type of the function to be registered. <see cref="CustomInterfaceType"/> for more.</param>
		/// <param name="function">The custom defined function to be used.</param>
		public static void SetCustomFunction(CustomInterfaceType type, CustomHandler function) {
			// Custom handlers are registered on a static store bound to IntPtr.Zero, so they apply
			// to the whole API.
			_CustInterfaceStore.SetFunction(type, function);
		}

		/// <inheritdoc cref="SetCustomFieldHandler(CustomFieldHandler)"/>
		public static void SetCustomFieldHandler(CustomFieldHandler handler) {
			// Null unregisters the handler. Otherwise the handler is wrapped in a proxy that the
			// store keeps.
			if (handler == null)
				_CustInterfaceStore.UnsetFunction(CustomInterfaceType.Field);
			else
				_CustInterfaceStore.SetFunction(CustomInterfaceType.Field, new ProxyItemField(IntPtr.Zero, handler));
		}

		/// <inheritdoc cref="SetCustomValidationHandler(CustomValidationHandler)"/>
		public static void SetCustomValidationHandler(CustomValidationHandler handler) {
			if (handler == null)
				_CustInterfaceStore.UnsetFunction(CustomInterfaceType.Validation);
			else
				_CustInterfaceStore.SetFunction(CustomInterfaceType.Validation, new ProxyItemValidation(IntPtr.Zero, handler));
		}

		/// <inheritdoc cref="SetCustomPerformTypeFinishedHandler(CustomPerformTypeFinishedHandler)"/>
		public static void SetCustomPerformTypeFinishedHandler(CustomPerformTypeFinishedHandler handler) {
			if (handler == null)
				_CustInterfaceStore.UnsetFunction(CustomInterfaceType.PerformTypeFinished);
			else
				_CustInterfaceStore.SetFunction(CustomInterfaceType.PerformTypeFinished, new ProxyItemPerformTypeFinished(IntPtr.Zero, handler));
		}

	}
}
