/*
 * The outcome of a code scan: an access flag with an optional error code and message.
 */
namespace GalraNo.ParkingManagement.Abstractions.Models;

public class CodeScannedResponse
{
    public bool AccessGranted { get; set; }
    public string ErrorCode { get; set; }
    public string ErrorMessage { get; set; }
}
