using System.Net;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using RALDATIA.Integrations.Common;
using Xunit;

namespace RALDATIA.Agent.Libraries.Tests;

public class IntegrationsPlumbingTests
{
    private sealed class LoginTokenService(HttpClient authClient) : TokenServiceBase
    {
        protected override async Task<TokenDto?> DoLogin(CancellationToken cancellationToken)
        {
            var response = await authClient.PostAsync("token", null, cancellationToken);
            return await System.Net.Http.Json.HttpContentJsonExtensions.ReadFromJsonAsync<TokenDto>(response.Content, cancellationToken);
        }
    }

    private sealed class Credentials(string url) : ICredentialsProvider, IBaseAddressProvider
    {
        public Task<(string username, string password)> GetCredentials(CancellationToken cancellationToken) => Task.FromResult(("guest-admin", "s3cret"));
        public Task<string> GetBaseAddress(CancellationToken cancellationToken) => Task.FromResult(url);
    }

    [Fact]
    public async Task TokenAuth_RefreshesAndRetriesOnce_WhenServerRefusesToken()
    {
        var logins = 0;
        string currentToken = null;
        await using var server = await LocalServer.Start(app =>
        {
            app.MapPost("/token", () =>
            {
                currentToken = $"token-{++logins}";
                return Results.Json(new { token_type = "Bearer", access_token = currentToken, refresh_token = "r", expires_in = 3600 });
            });
            app.MapGet("/data", (HttpRequest request) =>
                request.Headers.Authorization == $"Bearer {currentToken}" ? Results.Text("ok") : Results.StatusCode(401));
        });

        var tokenService = new LoginTokenService(new HttpClient { BaseAddress = new Uri(server.Url) });
        using var client = new HttpClient(new TokenAuthHandler<LoginTokenService>(tokenService) { InnerHandler = new HttpClientHandler() })
        {
            BaseAddress = new Uri(server.Url)
        };

        Assert.Equal("ok", await client.GetStringAsync("data"));
        // The server drops the token; the next call is refused once, logs in again and is retried.
        currentToken = "revoked";
        Assert.Equal("ok", await client.GetStringAsync("data"));
        Assert.Equal(2, logins);
    }

    [Fact]
    public async Task BasicAuthAndBaseAddress_AreTakenAtSendTime()
    {
        await using var server = await LocalServer.Start(app =>
            app.MapGet("/guests", (HttpRequest request) =>
                request.Headers.Authorization == "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("guest-admin:s3cret"))
                    ? Results.Text("guests") : Results.StatusCode(401)));

        var credentials = new Credentials(server.Url);
        var handler = new BaseAddressHandler<Credentials>(credentials)
        {
            InnerHandler = new DynamicAuthHandler<Credentials>(credentials) { InnerHandler = new HttpClientHandler() }
        };
        using var client = new HttpClient(handler) { BaseAddress = new Uri(BaseAddressHandler<Credentials>.FakeBaseAddress) };

        var response = await client.GetAsync("guests");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("guests", await response.Content.ReadAsStringAsync());
    }
}
