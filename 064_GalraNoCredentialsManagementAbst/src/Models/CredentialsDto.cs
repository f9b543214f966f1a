/*
 * Read model of a stored credential: the shared properties plus its Guid id, owning company id,
 * status, optional expiry, user display name and email, discovered URL, type and optional
 * category.
 */
using GalraNo.Common.Models.Interfaces;
using GalraNo.CredentialsManagement.Domain.Shared.Enums;

namespace GalraNo.CredentialsManagement.Abstractions.Models;

public class CredentialsDto : CredentialsProperties, IModelWithId
{
    public Guid Id { get; set; }
    public Guid CompanyId { get; set; }

    public CredentialsStatus Status { get; set; }
    public DateTime? ValidUntil { get; set; }
    public string? UserDisplayName { get; set; }
    public string? UserEmail { get; set; }
    public string? DiscoveredUrl { get; set; }
    public CredentialType CredentialType { get; set; }
    public CategoryCode? CategoryCode { get; set; }
}
