/*
 * Update input carrying only the shared terminal fields; the Guid of the terminal to change is not
 * part of this body.
 */
namespace GalraNo.OrderManagement.Abstractions.Models.PaymentTerminals
{
    public sealed class PaymentTerminalUpdateDto : PaymentTerminalBaseProperties
    {
    }
}
