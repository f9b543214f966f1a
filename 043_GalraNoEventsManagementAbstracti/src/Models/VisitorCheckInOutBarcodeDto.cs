/*
 * Barcode check-in/out request with a location and two flags.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorCheckInOutBarcodeDto
{
    public string BarCode { get; set; }

    public string Location { get; set; }

    /// <summary>
    /// Starts as true unless a caller sets it.
    /// </summary>
    public bool SupressCheckinNotification { get; set; } = true;

    public bool UseAdditionalTime { get; set; }
}
