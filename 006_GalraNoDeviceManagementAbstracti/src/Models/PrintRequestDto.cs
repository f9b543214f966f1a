/*
 * Names a printer and lists PrintDocumentFileDto entries under FileIds.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class PrintRequestDto
    {
        public string PrinterName { get; set; }
        public PrintDocumentFileDto[] FileIds { get; set; }
    }
}
