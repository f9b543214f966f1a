/*
 * Drives Zebra scanners through the CoreScanner COM object. Initialization runs the base setup,
 * opens the driver subscribed to barcode, plug-and-play and other events, attaches the barcode and
 * PnP handlers, counts attached scanners and registers for barcode and PnP events, returning the
 * first failing result. Barcode events carry XML whose datalabel holds hex byte tokens; these are
 * decoded as UTF-8 when valid, or one char per byte otherwise, and published as a scan result. PnP
 * events adjust the attached-scanner count, which feeds both the health check and the device
 * state. Release unregisters events, sends a release-device command and detaches the handlers.
 */
using CoreScanner;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using NLog;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace RALDATIA.BarcodeScanners.ZebraNative;

public partial class ZebraNative (
	PubSub.IPublisher publisher)
	: BarcodeScanner<Options> (publisher)
{
	private readonly Logger _logger = LogManager.GetCurrentClassLogger ();
	/// <summary>
	/// Set by GetScanners during initialization and then moved by one for each attach or detach
	/// event; CheckInt succeeds only while it is above zero.
	/// </summary>
	private int _numberOfScannersAttached;
	/// <summary>
	/// Created in InitializeImplementation and null until then; Release checks for null before
	/// sending any commands.
	/// </summary>
	private CCoreScannerClass _coreScanner;

	private const int MAX_NUM_DEVICES					= 0xFF;

	private const int SCANNER_ATTACHED					= 0;
	private const int SCANNER_DETACHED					= 1;

	/// <summary>
	/// Bit flags. Three of them are ORed into the Open subscription mask, and the barcode and PnP
	/// flags are also sent as decimal strings in the register-for-events list.
	/// </summary>
	private const int SUBSCRIBE_BARCODE					= 0x00000001;
	private const int SUBSCRIBE_IMAGE					= 0x00000002;
	private const int SUBSCRIBE_VIDEO					= 0x00000004;
	private const int SUBSCRIBE_RMD					= 0x00000008;
	private const int SUBSCRIBE_PNP					= 0x00000010;
	private const int SUBSCRIBE_OTHER					= 0x00000020;

	/// <summary>
	/// Opcodes for ExecCommand, whose arguments are passed as XML strings.
	/// </summary>
	private const int GET_VERSION						= 1000;
	private const int REGISTER_FOR_EVENTS				= 1001;
	private const int UNREGISTER_FOR_EVENTS			= 1002;
	private const int GET_PAIRING_BARCODE 				= 1005;

	private const int CLAIM_DEVICE						= 1500;
	private const int RELEASE_DEVICE					= 1501;

	private const int ABORT_MACROPDF					= 2000;
	private const int ABORT_UPDATE_FIRMWARE			= 2001;
	private const int DEVICE_AIM_OFF					= 2002;
	private const int DEVICE_AIM_ON						= 2003;
	private const int FLUSH_MACROPDF					= 2005;
	private const int GET_ALL_PARAMETERS				= 2006;
	private const int GET_PARAMETERS					= 2007;
	private const int DEVICE_GET_SCANNER_CAPABILITIES	= 2008;
	private const int DEVICE_LED_OFF					= 2009;
	private const int DEVICE_LED_ON						= 2010;
	private const int DEVICE_PULL_TRIGGER				= 2011;
	private const int DEVICE_RELEASE_TRIGGER			= 2012;
	private const int DEVICE_SCAN_DISABLE				= 2013;
	private const int DEVICE_SCAN_ENABLE				= 2014;
	private const int SET_PARAMETER_DEFAULTS			= 2015;
	private const int DEVICE_SET_PARAMETERS				= 2016;
	private const int SET_PARAMETER_PERSISTANCE			= 2017;
	private const int DEVICE_BEEP_CONTROL 				= 2018;
	private const int REBOOT_SCANNER 					= 2019;
	private const int DISCONNECT_BT_SCANNER 			= 2023;

	private const int DEVICE_CAPTURE_IMAGE				= 3000;
	private const int ABORT_IMAGE_XFER					= 3001;

	private const int DEVICE_CAPTURE_BARCODE			= 3500;
	private const int DEVICE_CAPTURE_VIDEO				= 4000;

	public const int RSM_ATTR_GETALL					= 5000;
	public const int RSM_ATTR_GET						= 5001;
	public const int RSM_ATTR_GETNEXT					= 5002;
	public const int RSM_ATTR_SET						= 5004;
	public const int RSM_ATTR_STORE						= 5005;
	private const int GET_DEVICE_TOPOLOGY				= 5006;
	private const int START_NEW_FIRMWARE				= 5014;
	private const int UPDATE_ATTRIB_META_FILE 			= 5015;
	private const int UPDATE_FIRMWARE					= 5016;
	private const int UPDATE_FIRMWARE_FROM_PLUGIN		= 5017;
	private const int UPDATE_DECODE_TONE				= 5050;
	private const int ERASE_DECODE_TONE					= 5051;

	private const int SET_ACTION						= 6000;
	private const int KEYBOARD_EMULATOR_ENABLE			= 6300;
	private const int KEYBOARD_EMULATOR_SET_LOCALE		= 6301;
	private const int KEYBOARD_EMULATOR_GET_CONFIG		= 6302;

	private const int CONFIGURE_DADF					= 6400;
	private const int RESET_DADF						= 6401;

	/// <summary>
	/// Status codes returned by Open, GetScanners and ExecCommand. CheckCommandResult treats any
	/// value other than Success as a failure and adds a note for Locked.
	/// </summary>
	enum Status
	{
		Success = 0,
		False = 1,
		Locked = 10,
	}

	public override string ManufacturerName => "Zebra";

	public override string ModelName => "Native API";

	protected override async Task<DeviceOperationResult> InitializeImplementation ()
	{
		// If the base initialization fails, the method returns before the driver object is
		// created.
		DeviceOperationResult result = await base.InitializeImplementation ();

		if (result.IsSuccessful == false)
		{
			return result;
		}

		_coreScanner = new ();

		var inArray = new short[]
		{
			0
		};
		// 0x01 | 0x10 | 0x20 = 0x31, which fits in the short array.
		inArray[0] =	SUBSCRIBE_BARCODE | 
						SUBSCRIBE_PNP | 
						SUBSCRIBE_OTHER;

		_coreScanner.Open (0, inArray, 0, out int status);

		// A Locked status from Open produces the "Locked by another application" message.
		result = CheckCommandResult (status);

		if (result.IsSuccessful == false)
		{
			return result;
		}

		// The handlers are attached only after Open succeeds; Release detaches them again.
		_coreScanner.BarcodeEvent += OnBarcodeEvent;
		_coreScanner.PNPEvent += OnPnpEvent;

		// A failing status stops initialization before registration, but the scanner count has
		// already been stored by then.
		result = GetScanners ();

		if (result.IsSuccessful == false)
		{
			return result;
		}

		result = RegisterForEvents ();

		return result;
	}

	protected override Task<DeviceOperationResult> CheckInt ()
	{
		return Task.FromResult (_numberOfScannersAttached > 0
			? new DeviceOperationResult (true)
			: new DeviceOperationResult (false, "No scanners found"));
	}

	public override async Task<DeviceOperationResult> Release ()
	{
		// The base release runs first in every case.
		await base.Release ();

		// Initialization never created the driver, so no driver commands are sent.
		if (_coreScanner == null)
		{
			return new DeviceOperationResult (true);
		}

		string outXML;

		string inXML = "<inArgs>" + 
						"<cmdArgs>" +
						"<arg-int>" + 
						1 + 
						"</arg-int>" + 
					   "</cmdArgs>" +
					   "</inArgs>";
		// The unregister result is discarded, so a failure here does not stop the release-device
		// command.
		ExecuteCommand (UNREGISTER_FOR_EVENTS, ref inXML, out outXML);

		inXML = "<inArgs>" +
				"<cmdArgs>" +
				"<arg-int>" +
				GetDevices () +
				"</arg-int>" +
				"</cmdArgs>" +
				"</inArgs>";
		// Only the release-device status is returned to the caller.
		DeviceOperationResult result = ExecuteCommand (RELEASE_DEVICE, ref inXML, out outXML);

		_coreScanner.BarcodeEvent -= OnBarcodeEvent;
		_coreScanner.PNPEvent -= OnPnpEvent;

		return result;
	}

	private void OnBarcodeEvent (short eventType, ref string scanData)
	{
		// Scans are dropped while the device is disabled, and any event type other than the
		// barcode flag is ignored.
		if (IsEnabled == false || eventType != SUBSCRIBE_BARCODE)
		{
			return;
		}

		var newXML = new XmlDocument ();
		newXML.LoadXml (scanData);
            
		// Only the first datalabel element is read; if it is missing, the event is ignored.
		string barcodeDataText = newXML.DocumentElement?.GetElementsByTagName ("datalabel")
			.Item (0)
			?.InnerText;

		if (barcodeDataText is null)
		{
			return;
		}

		// Example: the tokens "41 42" become bytes 65, 66 and the chars "AB".
		string [] barcodeData = barcodeDataText.Split (' ');
		var barcodeBytes = new List<byte> ();
		string barcodeChars = string.Empty;

		foreach (string e in barcodeData)
		{
			if (string.IsNullOrEmpty (e))
			{
				// An empty token, such as one produced by a double or trailing space, ends
				// parsing, so any tokens after it are dropped.
				break;
			}
			barcodeBytes.Add (Convert.ToByte (e, 16));
			// Each byte value becomes one char with the same code, giving a fallback string that
			// does not depend on the bytes being valid UTF-8.
			barcodeChars += (char)Convert.ToInt32 (e, 16);
		}

		byte[] barcodeDataBInary = barcodeBytes.ToArray ();
		// Bytes that pass the UTF-8 check are decoded as UTF-8, so C3 A9 gives "é"; otherwise the
		// one-char-per-byte string is used.
		string barcode = Common.Utf8Checker.IsUtf8 (barcodeDataBInary, barcodeDataBInary.Length)
			? Encoding.UTF8.GetString (barcodeDataBInary)
			: barcodeChars;

		RaiseScanComplete (new BarcodeScanResult (barcode));
	}

	private void OnPnpEvent (short eventType, ref string pnpData)
	{
		if (eventType == SCANNER_ATTACHED)
		{
			// Attach and detach each move the count by one. Other event types leave it unchanged
			// but still refresh State below.
			_numberOfScannersAttached++;
			_logger.Info ($"Scanner attached. Total count: {_numberOfScannersAttached}");
		}
		else if (eventType == SCANNER_DETACHED)
		{
			_numberOfScannersAttached--;
			_logger.Info ($"Scanner detached. Total count: {_numberOfScannersAttached}");
		}

		// A positive count maps to Initialized; zero or below maps to NotInitialized.
		State = _numberOfScannersAttached > 0
			? Devices.Shared.DeviceState.Initialized
			: Devices.Shared.DeviceState.NotInitialized;
	}

	private DeviceOperationResult RegisterForEvents ()
	{
		// Yields "1,16" with nEvents set to 2.
		string eventsIDs = GetEventsIDs (out int nEvents);

		// The count and the comma-joined IDs are sent as two arg-int elements: 2 and then 1,16.
		string inXML = "<inArgs><cmdArgs><arg-int>" + nEvents + "</arg-int><arg-int>" + eventsIDs + "</arg-int></cmdArgs></inArgs>";

		// Register for barcode and pnp events
		DeviceOperationResult result = ExecuteCommand (REGISTER_FOR_EVENTS, ref inXML, out _);

		return result;
	}

	private DeviceOperationResult ExecuteCommand (int opCode, ref string inXml, out string outXml)
	{
		_coreScanner.ExecCommand (opCode, ref inXml, out outXml, out int callStatus);
		// Only the status is checked; outXml is handed back to the caller unparsed.
		return CheckCommandResult (callStatus);
	}

	private DeviceOperationResult CheckCommandResult (int status)
	{
		if (status != (int)Status.Success)
		{
			// Example: status 10 gives "Open device failed. Error code 10. Locked by another
			// application."
			string message = $"Open device failed. Error code {status}";
			
			if (status == (int)Status.Locked)
			{
				message += ". Locked by another application.";
			}

			return new DeviceOperationResult (false, message);
		}

		return new DeviceOperationResult (true);
	}

	private string GetEventsIDs (out int nEvents)
	{
		// This count must equal the number of IDs joined below.
		nEvents = 2;
		string[] eventsIDArray = [
			SUBSCRIBE_BARCODE.ToString (),
			SUBSCRIBE_PNP.ToString ()
		];
		string eventsIDs = string.Join (",", eventsIDArray);

		return eventsIDs;
	}

	private DeviceOperationResult GetScanners ()
	{
		// Buffer for up to 255 scanner IDs. The IDs are not kept; only the count is used.
		var arrids = new int[MAX_NUM_DEVICES];
		_coreScanner.GetScanners (out short numberOfScanners, arrids, out _, out int status);
		// The count is stored even when the status reports a failure.
		_numberOfScannersAttached = numberOfScanners;

		_logger.Info ($"Scanners found: {_numberOfScannersAttached}");

		return CheckCommandResult (status);
	}
}
