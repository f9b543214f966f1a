/*
 * Holds a single decimal Amount for a payment.
 */
namespace RALDATIA.Devices.Shared;

public class PayDto
{
    public decimal Amount { get; set; }
}
