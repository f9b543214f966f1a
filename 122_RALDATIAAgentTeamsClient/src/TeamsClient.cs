/*
 * Sends text to Teams channels through Microsoft Graph with a bearer token stored by SetToken.
 * Each send builds its own GraphServiceClient from the token current at that moment.
 */
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Kiota.Abstractions.Authentication;

namespace RALDATIA.Agent.TeamsClient;

public class TeamsClient : ITeamsClient
{
    private string? _token;

    public void SetToken(string token)
    {
        _token = token;
    }

    public async Task SendMessage(string teamId, string channelId, string messageId, string text)
    {
        using var appClient = CreateClient();

        var chatMessagePayDone = new ChatMessage
        {
            Body = new ItemBody { Content = text }
        };

        // Replies inside the thread of messageId instead of starting a new channel post.
        await appClient.Teams[teamId].Channels[channelId].Messages[messageId].Replies.PostAsync(chatMessagePayDone);
    }

    public async Task<string?> CreatePost(string teamId, string channelId, string text)
    {
        using var appClient = CreateClient();

        var chatMessagePayDone = new ChatMessage
        {
            Body = new ItemBody { Content = text }
        };

        var result = await appClient.Teams[teamId].Channels[channelId].Messages.PostAsync(chatMessagePayDone);

        // Yields the created message's id, or null if Graph returns no message.
        return result?.Id;
    }

    private GraphServiceClient CreateClient()
    {
        // Before any SetToken call this passes a null token.
        var tokenProvider = new TokenProvider(_token!);
        var authProvider = new BaseBearerTokenAuthenticationProvider(tokenProvider);
        var graphClient = new GraphServiceClient(authProvider);

        return graphClient;
    }
}
