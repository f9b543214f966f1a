/*
 * Base data-sync settings: an enabled flag, a data source, an optional credential id and an
 * optional Cron string.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.EventsManagement.Domain.Shared.Models
{
    public class SyncDataSettings
    {
        public bool Enabled { get; set; }
        public DataSource Source { get; set; }
        public Guid? CredentialId { get; set; }
        public string? Cron { get; set; }
    }
}
