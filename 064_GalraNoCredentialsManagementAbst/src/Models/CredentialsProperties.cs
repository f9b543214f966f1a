/*
 * Base class of settable, mostly nullable fields shared by the create, update and read credential
 * models.
 */
using GalraNo.CredentialsManagement.Abstractions.Enums;
using GalraNo.CredentialsManagement.Domain.Shared.Enums;

namespace GalraNo.CredentialsManagement.Abstractions.Models;

public class CredentialsProperties
{
    public string? Name { get; set; }
    public string? ClientId { get; set; }
    public string? TenantId { get; set; }
    /// <summary>
    /// Scopes holds free text while ScopesEnum holds enum values; nothing here keeps them in step.
    /// </summary>
    public string? Scopes { get; set; }
    public Scope[]? ScopesEnum { get; set; }
    public string? UserId { get; set; }
    public string? Url { get; set; }
    public bool IsPrivate { get; set; }
    public CheckPermission[]? CheckPermissions { get; set; }
}
