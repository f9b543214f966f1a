/*
 * Refund command payload with the same shape as the pay command: the inherited ContextId plus a
 * decimal Amount.
 */
namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class CommandRefundDto : CommandBaseDto
    {
        public decimal Amount { get; set; }
    }
}
