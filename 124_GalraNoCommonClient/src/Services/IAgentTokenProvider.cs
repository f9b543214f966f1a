namespace GalraNo.Common.Client.Services;

/// <summary>
/// Token the agent signs in with; read by <see cref="DelegatingHandlers.AgentAuthorizationHeaderHandler"/>.
/// </summary>
public interface IAgentTokenProvider
{
    Task<string> GetToken(CancellationToken cancellationToken);
}
