/*
 * Data sync settings with an on/off flag, the DataSource, an optional credential id, a
 * minutes-from-UTC-midnight integer, a user filter string and user group ids.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class SyncDataSettingsDto
{
    public bool Enabled { get; set; }

    public DataSource Source { get; set; }

    public Guid? CredentialId { get; set; }

    public int MinutesFromMidnightUtc { get; set; }

    public string UserFilter { get; set; }

    public Guid[] UserGroups { get; set; }
}
