/*
 * Result of a barcode check-out: the code and whether check-out happened.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorCheckOutBarcodeResultDto
{
    public string BarCode { get; set; }

    public bool CheckedOut { get; set; }
}
