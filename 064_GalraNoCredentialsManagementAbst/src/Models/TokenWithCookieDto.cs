/*
 * Immutable pair of token and cookie strings, both set by the constructor; GetAuthToken returns
 * this type.
 */
namespace GalraNo.CredentialsManagement.Abstractions.Models;

public class TokenWithCookieDto
{
    public TokenWithCookieDto(string token, string cookie)
    {
        Token = token;
        Cookie = cookie;
    }
    
    public string Token { get; }
    public string Cookie { get; }
}
