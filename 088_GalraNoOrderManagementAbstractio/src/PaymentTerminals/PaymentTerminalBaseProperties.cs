/*
 * Abstract base with the Name and the TerminalId string shared by the terminal create, update and
 * read models.
 */
namespace GalraNo.OrderManagement.Abstractions.Models.PaymentTerminals
{
    public abstract class PaymentTerminalBaseProperties
    {
        public string Name { get; set; }
        public string TerminalId { get; set; }
    }
}
