/*
 * Declares asynchronous lookups by id of credentials, tokens, secrets and auth data, all with
 * nullable results, plus token invalidation and a flag showing whether authentication is
 * initialized.
 */
using ACT = GalraNo.CredentialsManagement.Abstractions.Models;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface ICredentialsManagementClient
{
    bool IsAuthInitialized { get; }
    Task<ACT.CredentialsDto?> GetCredentials(Guid id, CancellationToken cancellationToken);
    Task<ACT.TokenWithCookieDto?> GetToken(Guid id, CancellationToken cancellationToken);
    Task<string?> GetSecret(Guid id, CancellationToken cancellationToken);
    Task<ACT.CredentialsAuthDataDto?> GetAuthData(Guid id, CancellationToken cancellationToken);
    Task InvalidateToken(Guid id, CancellationToken cancellationToken);
}
