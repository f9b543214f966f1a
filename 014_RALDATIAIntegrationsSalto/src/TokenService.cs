/*
 * Logs in to the remote API with a password grant. The form fields and the auth HTTP client come
 * from IOptionsProvider, and the reply is deserialized into a TokenDto returned to
 * TokenServiceBase.
 */
using RALDATIA.Agent.GalraNoClient.Extensions;
using RALDATIA.Integrations.Common;
using System.Net.Http.Json;
using System.Text.Json;

namespace RALDATIA.Integrations.Salto;

public class TokenService : TokenServiceBase, ITokenServiceSalto
{
    private readonly IOptionsProvider _optionsProvider;

    public TokenService(IOptionsProvider optionsProvider)
    {
        _optionsProvider = optionsProvider;
    }

    protected override async Task<TokenDto> DoLogin(CancellationToken cancellationToken)
    {
        var formData = await _optionsProvider.GetLoginPayload(cancellationToken);
        // Fields are sent as multipart form data, one string part per key.
        var content = new MultipartFormDataContent();
        foreach (var item in formData)
        {
            content.Add(new StringContent(item.Value), item.Key);
        }

        var httpClient = await _optionsProvider.GetAuthHttpClient(cancellationToken);
        var response = await httpClient.PostAsync(_optionsProvider.AuthUrl, content, cancellationToken);
        // A non-success status throws before the body is read as tokens.
        await response.EnsureSuccessStatusCodeReadContent();
        var json = await response.Content.ReadAsStringAsync(cancellationToken);

        return ParseTokens(json);
    }

    private TokenDto ParseTokens(string json)
    {
        // A JSON null body throws; TokenDto is read with default serializer options, so its
        // property names must match the response.
        var result = JsonSerializer.Deserialize<TokenDto>(json)
            ?? throw new InvalidOperationException("Token response deserialization failed");

        return result;
    }
}
