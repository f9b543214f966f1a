/*
 * Pay command payload: the inherited ContextId plus a decimal Amount.
 */
namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class CommandPayDto : CommandBaseDto
    {
        public decimal Amount { get; set; }
    }
}
