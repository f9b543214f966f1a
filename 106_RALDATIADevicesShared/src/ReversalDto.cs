/*
 * Holds the receipt number of the payment to reverse.
 */
namespace RALDATIA.Devices.Shared;

public class ReversalDto
{
    public int ReceiptNumber { get; set; }
}
