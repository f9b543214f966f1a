/*
 * Supplies the token endpoint path, the password-grant form fields and an HTTP client for login;
 * Reset drops cached settings so they are read again.
 */
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;

namespace RALDATIA.Integrations.Salto;

public interface IOptionsProvider
{
    string AuthUrl { get; }

    Task<KeyValuePair<string, string>[]> GetLoginPayload(CancellationToken cancellationToken);

    Task<IHttpClient> GetAuthHttpClient(CancellationToken cancellationToken);

    void Reset();
}
