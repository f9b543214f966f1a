/*
 * Immutable response whose LogoutUrl is fixed at construction.
 */
namespace GalraNo.UserManagement.Models;

public class SignOutResponseDto
{
    public SignOutResponseDto(string logoutUrl)
    {
        LogoutUrl = logoutUrl;
    }

    public string LogoutUrl { get; }
}
