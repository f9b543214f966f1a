/*
 * Basic payment terminal reply holding a success flag, messages and receipt documents to print.
 */
using RALDATIA.Devices.Shared.Printing;
using System.Linq;

namespace RALDATIA.Devices.Shared;

public class PaymentTerminalResponse
{
	public bool IsSuccessful { get; set; }

	public string? Message { get; set; }
    public string? LastTerminalMessage { get; set; }

    public PrintDocument[]? PrintDocuments { get; set; }
	
	public string[]? GetPrintDocumentsTextLines()
	{
		// Returns null rather than an empty array when PrintDocuments is null.
		return PrintDocuments?.SelectMany(d => d.PrintLines.SelectMany(l => l.Texts)).Select(x => x.Text).ToArray();
	}
}
