/*
 * Kind of device, numbered implicitly from Printer as 0 up to DeviceConnection as 21, followed by
 * alias names that reuse those values.
 */
using RALDATIA.Common;

namespace RALDATIA.Devices.Shared;

public enum DeviceFunctionalClass
{
	/// <summary>
	/// Numbers follow declaration order, so inserting a member shifts every later value, and any
	/// stored or transmitted number would then point at a different class.
	/// </summary>
	Printer,
	
	[EnumDescription("Barcode scanner")]
	BarcodeScanner,
	
	[EnumDescription("Proximity sensor")]
	ProximitySensor,
	
	Phone,

	[EnumDescription("Rfid reader")]
	RfidReader,
	
	Speaker,
	
	Monitor,
	
	Camera,
	
	Lock,
	
	Led,
	
	PaymentTerminal,
	
	InputOutput,

	[EnumDescription("Card Dispenser")]
	CardDispenser,

	[EnumDescription("Id Scanner")]
	DocumentScanner,

	[EnumDescription("Card collector")]	
	CardCollector,

	[EnumDescription("License plate recognition")]
	LicensePlateRecognition,
	
	[EnumDescription("Led Display")]
	LedDisplay,

	[EnumDescription("Weighing Terminal")]
	WeighingTerminal,

	[EnumDescription("Page scanner")]
	PageScanner,

	[EnumDescription("Error device")]
	ErrorDevice,

	[EnumDescription("POS")]
	Pos32,

	[EnumDescription("Device connection")]
	DeviceConnection,

	// Names the drivers and callers use for the same classes.
	Barcode = BarcodeScanner,
	CodeScanner = BarcodeScanner,
	MonitorWatchdog = Monitor,
	Dispenser = CardDispenser,
	CardReader = CardCollector,
	Display = LedDisplay,
	WeightMeasuringDevice = WeighingTerminal,
	/// <summary>
	/// Unknown is ErrorDevice (19), not 0, and default(DeviceFunctionalClass) is Printer.
	/// </summary>
	Unknown = ErrorDevice
}
