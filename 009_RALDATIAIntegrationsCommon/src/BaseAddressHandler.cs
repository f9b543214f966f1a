/*
 * Rewrites each request's URI against a base address fetched from the provider on every send, then
 * passes the request down the handler chain. Requests with no URI, relative URIs and URIs built on
 * FakeBaseAddress are redirected, and other absolute URIs pass through unchanged.
 */
namespace RALDATIA.Integrations.Common;

public class BaseAddressHandler<TBaseAddressProvider> : DelegatingHandler
    where TBaseAddressProvider : IBaseAddressProvider
{
    private const string FakeBaseAddressPlaceholder = "placeholder";

    /// <summary>
    /// A client can use this as its BaseAddress so relative paths become absolute URIs with a host
    /// this handler recognises and replaces.
    /// </summary>
    public const string FakeBaseAddress = $"http://{FakeBaseAddressPlaceholder}/";

    private readonly IBaseAddressProvider _baseAddressProvider;

    public BaseAddressHandler(TBaseAddressProvider baseAddressProvider)
    {
        _baseAddressProvider = baseAddressProvider;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        var baseUrlAddress = await _baseAddressProvider.GetBaseAddress(cancellationToken);
        var baseUri = new Uri(baseUrlAddress);

        if (request.RequestUri is null)
        {
            request.RequestUri = baseUri;
        }
        else if (request.RequestUri.IsAbsoluteUri
                 && request.RequestUri.Host == FakeBaseAddressPlaceholder)
        {
            var relative = request.RequestUri.PathAndQuery.TrimStart('/');
            request.RequestUri = new Uri(baseUri, relative);
        }
        else if (!request.RequestUri.IsAbsoluteUri)
        {
            request.RequestUri = new Uri(baseUri, request.RequestUri);
        }

        return await base.SendAsync(request, cancellationToken);
    }
}
