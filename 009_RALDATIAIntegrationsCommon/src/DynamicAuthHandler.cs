/*
 * Adds a Basic Authorization header to every outgoing request, fetching the username and password
 * from the provider on each send so that changed credentials apply to the next request.
 */
using System.Net.Http.Headers;
using System.Text;

namespace RALDATIA.Integrations.Common;

public class DynamicAuthHandler<TCredentialsProvider> : DelegatingHandler
    where TCredentialsProvider : ICredentialsProvider
{
    private readonly TCredentialsProvider _credentialsProvider;

    public DynamicAuthHandler(TCredentialsProvider credentialsProvider)
    {
        _credentialsProvider = credentialsProvider;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        var (username, password) = await _credentialsProvider.GetCredentials(cancellationToken);
        // ASCII encoding turns any non-ASCII character into a question mark before the Base64
        // step.
        var byteArray = Encoding.ASCII.GetBytes($"{username}:{password}");

        request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));

        //Wysyłanie zapytania
        return await base.SendAsync(request, cancellationToken);
    }
}
