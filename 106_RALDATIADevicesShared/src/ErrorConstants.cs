using GalraNo.Common.Models.Errors;

namespace RALDATIA.Devices.Shared;

/// <summary>
/// Error codes of device operations, read with GetCode()/GetMessage().
/// </summary>
public static class ErrorConstants
{
	public enum Common
	{
		[ErrorCode("DEV0000", "OK")]
		Ok = 0,

		[ErrorCode("DEV0001", "Device operation failed with an exception.")]
		Exception = 1,

		[ErrorCode("DEV0002", "Device not found.")]
		DeviceNotFound = 2
	}

	public enum DocumentScanner
	{
		[ErrorCode("DS0001", "Document scanner is not ready.")]
		DNY = 1,

		[ErrorCode("DS0002", "Document scanner error.")]
		ECA = 2,

		[ErrorCode("DS0003", "Document scan timed out.")]
		TO = 3,

		[ErrorCode("DS0004", "Connection to the document scanner is lost.")]
		LostConnection = 4,

		[ErrorCode("DS0005", "Document is not presented.")]
		DocumentNotPresented = 5,

		[ErrorCode("DS0006", "Document scanner operation error.")]
		OperationError = 6
	}

	public enum PageScanner
	{
		[ErrorCode("PS0001", "Page scanner is not connected.")]
		NotConnected = 1,

		[ErrorCode("PS0002", "Page scanner is out of paper.")]
		OutOfPaper = 2,

		[ErrorCode("PS0003", "Paper jam in the page scanner.")]
		PaperJam = 3,

		[ErrorCode("PS0004", "Page scanner cover is open.")]
		CoverOpen = 4,

		[ErrorCode("PS0005", "Double sheet detected.")]
		DoubleSheet = 5,

		[ErrorCode("PS0006", "Page scan failed.")]
		ScanFailed = 6
	}

	public enum PaymentTerminal
	{
		[ErrorCode("PT0001", "End of day report is not available.")]
		EndOfDayReportNotAvailable = 1,

		[ErrorCode("PT0002", "Unable to parse the end of day print document text.")]
		UnableToParseEodPrintDocumentText = 2,

		[ErrorCode("PT0003", "Unable to parse the terminal id from the print document text.")]
		UnableToParseTerminalIdFromPrintDocumentText = 3
	}
}
