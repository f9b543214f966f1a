/*
 * New status for a print document, with a description alongside it.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class UpdatePrintDocumentStatusDto
    {
        public PrintDocumentStatus Status { get; set; }
        public string Description { get; set; }
    }
}
