/*
 * Restricted company update holding only the domain, identity provider and role mapping members of
 * CompanyProperties. These are declared again rather than inherited, so login type, currency,
 * features and the base company fields cannot be sent through it.
 */
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models;

public sealed class UpdateCompanyByCompanyAdminDto
{
    public string Domain { get; set; }
    public string EmailDomains { get; set; }
    public bool ExternalIdentityProvider { get; set; }
    public string IdentityProviderClientId { get; set; }
    public string IdentityProviderClientSecret { get; set; }
    public string IdentityProviderUrl { get; set; }
    public ExternalRoleMappingProperties[] ExternalRoleMapping { get; set; }
}
