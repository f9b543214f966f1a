/*
 * Holds the user synchronisation settings: an enabled flag, the data source, an optional
 * credential, a time of day given as minutes from midnight UTC, language rules, and mapping and
 * filter strings. For example, a value of 90 for MinutesFromMidnightUtc is 01:30 UTC.
 */
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.UserManagement.Models;

public class UsersSyncSettingsDto
{
    public bool Enabled { get; set; }
    public DataSource Source { get; set; }
    public Guid? CredentialId { get; set; }
    public int MinutesFromMidnightUtc { get; set; }
    public bool SyncLanguageOnlyForNewUsers { get; set; }
    public string DefaultLanguage { get; set; }
    public string UsersMapping { get; set; }
    public string UsersAdditionalFilter { get; set; }
    public string UsersGroupFilter { get; set; }
    public string UsersRoleGroupAssignment { get; set; }
}

/// <summary>
/// Adds DefaultAuthField on top of the base sync settings.
/// </summary>
public class ExtendedUsersSyncSettingsDto : UsersSyncSettingsDto
{
    public string DefaultAuthField { get; set; }
}
