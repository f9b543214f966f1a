/*
 * Flags choosing which identifiers a visitor search uses: QR code, PIN, bar code, RFID or external
 * id.
 */
namespace GalraNo.EventsManagement.Domain.Shared.Models
{
    public class VisitorSearch
    {
        public bool QrCode { get; set; }
        public bool PinCode { get; set; }
        public bool BarCode { get; set; }
        public bool RfId { get; set; }
        public bool ExternalId { get; set; }
    }
}
