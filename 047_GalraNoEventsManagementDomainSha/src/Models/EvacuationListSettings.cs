/*
 * Evacuation list options: a location filter flag, a download format, an optional notification id
 * and an optional Emails string.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.EventsManagement.Domain.Shared.Models
{
    public class EvacuationListSettings
    {
        public bool FilterByLocation { get; set; }
        public DownloadFormat Format { get; set; }
        public Guid? NotificationId { get; set; }
        public string? Emails { get; set; }
    }
}
