/*
 * Contract for posting text into Teams channels, either as thread replies or new posts.
 */
namespace RALDATIA.Agent.TeamsClient;

public interface ITeamsClient
{
    void SetToken(string token);
    Task SendMessage(string teamId, string channelId, string messageId, string text);
    Task<string?> CreatePost(string teamId, string channelId, string text);
}
