/*
 * Declares an asynchronous client contract that reads a stored credential, its optional secret,
 * and an auth token with cookie, each by credential Guid.
 */
using GalraNo.CredentialsManagement.Abstractions.Models;

namespace GalraNo.CredentialsManagement.Abstractions.Clients;

public interface ICredentialsManagementClient
{
    Task<CredentialsDto> GetCredential(Guid id, CancellationToken cancellationToken);
    Task<string?> GetSecret(Guid credentialId, CancellationToken cancellationToken);
    Task<TokenWithCookieDto> GetAuthToken(Guid credentialId, CancellationToken cancellationToken);
}
