/*
 * Immutable wrapper for one token string, set only by its constructor.
 */
namespace GalraNo.CredentialsManagement.Abstractions.Models;

public class TokenDto
{
    public TokenDto(string token)
    {
        Token = token;
    }
    
    public string Token { get; }
}
