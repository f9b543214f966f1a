/*
 * Wraps the resulting token as one string.
 */
namespace GalraNo.UserManagement.Models;

public class TokenFromClaimsResultDto
{
    public string Token { get; set; }
}
