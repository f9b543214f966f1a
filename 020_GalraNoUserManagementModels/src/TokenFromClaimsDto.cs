/*
 * Claims array from which a token is requested.
 */
using GalraNo.UserManagement.Domain.Shared;

namespace GalraNo.UserManagement.Models;

public class TokenFromClaimsDto
{
    public ClaimData[] Claims { get; set; }
}
