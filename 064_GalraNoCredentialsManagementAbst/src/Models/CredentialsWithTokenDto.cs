/*
 * Immutable credential view carrying an access token, optional cookie, client id, optional user
 * id, type and category, all fixed once by the constructor.
 */
using GalraNo.CredentialsManagement.Domain.Shared.Enums;

namespace GalraNo.CredentialsManagement.Abstractions.Models;

public class CredentialsWithTokenDto
{
    public Guid Id { get; }
    public string Token { get; }
    public string? Cookie { get; }
    public string ClientId { get; }
    public string? UserId { get; }
    public CredentialType CredentialType { get; }
    public CategoryCode? CategoryCode { get; }

    /// <summary>
    /// categoryCode and userId default to null so callers may omit them; userId comes last among
    /// the parameters.
    /// </summary>
    public CredentialsWithTokenDto(Guid id, string token, string? cookie, string clientId,
        CredentialType credentialType, CategoryCode? categoryCode = null, string? userId = null)
    {
        Id = id;
        Token = token;
        Cookie = cookie;
        ClientId = clientId;
        UserId = userId;
        CredentialType = credentialType;
        CategoryCode = categoryCode;
    }
}
