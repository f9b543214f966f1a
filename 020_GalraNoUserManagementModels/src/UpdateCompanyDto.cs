/*
 * Sealed subtype of CompanyProperties with no extra members.
 */
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.UserManagement.Models;

public sealed class UpdateCompanyDto : CompanyProperties
{
}
