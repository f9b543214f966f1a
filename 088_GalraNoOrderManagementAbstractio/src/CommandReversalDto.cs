/*
 * Reversal command payload that names its target by an int ReceiptNumber instead of an amount,
 * alongside the inherited ContextId.
 */
namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class CommandReversalDto : CommandBaseDto
    {
        public int ReceiptNumber { get; set; }
    }
}
