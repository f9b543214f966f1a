/*
 * Base payload for terminal commands, carrying the ContextId that every derived command inherits.
 */
namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class CommandBaseDto
    {
        public string ContextId { get; set; }
    }
}
