/*
 * Performs the login that TokenServiceBase reaches through DoLogin, posting the configured user
 * name and password to the base URL from OptionsProvider.
 */
using RALDATIA.Integrations.Common;

namespace RALDATIA.Integrations.ExtremeCloudIq;

public class TokenService : TokenServiceBase, ITokenServiceExtremeCloudIq
{
    private readonly IOptionsProvider _optionsProvider;
    private readonly IBaseAddressProvider _baseAddressProvider;
    private readonly IHttpClientFactory _httpClientFactory;

    public TokenService(IOptionsProvider optionsProvider, IHttpClientFactory httpClientFactory, OptionsProvider baseAddressProvider)
    {
        _optionsProvider = optionsProvider;
        _httpClientFactory = httpClientFactory;
        _baseAddressProvider = baseAddressProvider;
    }

    protected override async Task<TokenDto> DoLogin(CancellationToken cancellationToken)
    {
        // A plain client from the factory carries none of the handlers registered for the typed
        // client, so this request skips TokenAuthHandler and BaseAddressHandler and sets its base
        // address directly.
        using var httpClient = _httpClientFactory.CreateClient();
        httpClient.BaseAddress = new Uri(await _baseAddressProvider.GetBaseAddress(cancellationToken));
        var extremeCloudIqClient = new ExtremeCloudIqClient(httpClient);
        var payload = await _optionsProvider.GetLoginPayload(cancellationToken);
        return await extremeCloudIqClient.GetToken(payload.userName, payload.password, cancellationToken);
    }
}
