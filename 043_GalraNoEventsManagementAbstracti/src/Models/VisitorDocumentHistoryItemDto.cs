/*
 * One history entry: when it was created and by whom, its file id and its download URL.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorDocumentHistoryItemDto
{
    public DateTime CreatedDate { get; set; }

    public string CreatedBy { get; set; }

    public Guid FileId { get; set; }

    public string DownloadUrl { get; set; }
}
