/*
 * Result of a barcode check-in: the code, whether check-in happened, and a message.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorCheckInBarcodeResultDto
{
    public string BarCode { get; set; }

    public bool CheckedIn { get; set; }

    public string Message { get; set; }
}
