/*
 * Company configuration layered on BaseCompanyDto. It adds login type, domain and email domains,
 * external identity provider settings, a consent file, currency, time zone, external role
 * mappings, feature ids and an external storage sync flag. CompanyDto, CreateCompanyDto and
 * UpdateCompanyDto all inherit it, so adding a member here changes all three.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models;

public class CompanyProperties : BaseCompanyDto
{
    public LoginType LoginType { get; set; }

    public string Domain { get; set; }
    /// <summary>
    /// EmailDomains is a single string, not an array.
    /// </summary>
    public string EmailDomains { get; set; }
    public bool ExternalIdentityProvider { get; set; }
    public string IdentityProviderClientId { get; set; }
    public string IdentityProviderClientSecret { get; set; }
    public string IdentityProviderUrl { get; set; }
    public Guid? ConsentFileId { get; set; }
    public Currency Currency { get; set; }
    public string TimeZone { get; set; }
    public ExternalRoleMappingProperties[] ExternalRoleMapping { get; set; }
    public Guid[] FeaturesIds { get; set; }
    public bool IsExternalStorageSyncEnabled { get; set; }
}
