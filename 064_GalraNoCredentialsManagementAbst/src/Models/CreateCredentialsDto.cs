/*
 * Creation payload: shared credential properties plus secret, Teams connection string, delegation
 * flag, credential type and optional category code.
 */
using GalraNo.CredentialsManagement.Domain.Shared.Enums;

namespace GalraNo.CredentialsManagement.Abstractions.Models;

public sealed class CreateCredentialsDto : CredentialsProperties
{
    public string? Secret { get; set; }
    public string? TeamsConnectionString { get; set; }
    public bool IsDelegated { get; set; }
    public CredentialType CredentialType { get; set; }
    public CategoryCode? CategoryCode { get; set; }
}
