/*
 * Payment terminal reply extended with transaction details such as the amount, trace and receipt
 * numbers, card data and expiry date; every detail is nullable, so fields the terminal does not
 * report stay null.
 */
namespace RALDATIA.Devices.Shared;

public class PaymentResponse: PaymentTerminalResponse
{
    public decimal? Amount { get; set; }
    public long? TraceNr { get; set; }
    public long? OriginalTraceNr { get; set; }
    public long? TerminalId { get; set; }
    public long? SequenceNumber { get; set; }
    public long? ReceiptNr { get; set; }
    public string? PaymentType { get; set; }
    public string? CardType { get; set; }
    public byte? CardTypeId { get; set; }
    public string? CardTypeName { get; set; }
    public string? AdditionalTextForCreditCards { get; set; }
    public string? ContractNumberForCreditCards { get; set; }
    public long? TurnOverNumber { get; set; }
    public string? PanEfId { get; set; }
    public DateTime? ExpirationDate { get; set; }
}
