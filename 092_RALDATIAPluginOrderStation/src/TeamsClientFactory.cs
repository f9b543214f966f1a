/*
 * Builds a Teams client from three device variables: a credentials id, a team id and a channel id.
 * If all three are unset, it returns a null triple meaning Teams is not configured; a partial
 * configuration throws with the name of the missing variable. Otherwise it fetches a token through
 * the credentials client, resolves an ITeamsClient from the Unity container and sets the token on
 * it. The Teams language and culture come from another device variable, with "en" as the fallback.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.TeamsClient;
using RALDATIA.Common;
using NLog;
using Unity;

namespace RALDATIA.Plugin.OrderStation;

public class TeamsClientFactory
{
    readonly ICredentialsManagementClient _credentialsClient;
    readonly IDeviceInfoProvider _deviceInfoProvider;
    readonly IUnityContainer _container;
    readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public TeamsClientFactory(ICredentialsManagementClient credentialsClient,
        IDeviceInfoProvider deviceInfoProvider,
        IUnityContainer container)
    {
        _credentialsClient = credentialsClient;
        _deviceInfoProvider = deviceInfoProvider;
        _container = container;
    }

    /// <summary>
    /// Logs any failure and returns the same null triple as "not configured", so callers only need
    /// to check for null and cannot tell the two cases apart.
    /// </summary>
    public async Task<(ITeamsClient teamsClient, string teamId, string channelId)> CreateSafe()
    {
        try
        {
            return await Create();
        }
        catch(Exception e)
        {
            _logger.Error(e, "Error create Teams client.");
            return (null, null, null);
        }
    }

    public async Task<(ITeamsClient teamsClient, string teamId, string channelId)> Create()
    {
        Guid credentialsId = _deviceInfoProvider.TryGetDeviceVariableValueAsGuid("teams_credentials_id");
        string teamId = _deviceInfoProvider.GetDeviceVariableValue("teams_team_id", "en");
        string channelId = _deviceInfoProvider.GetDeviceVariableValue("teams_channel_id", "en");

        // All three unset is treated as Teams being disabled, not as an error.
        if(credentialsId == Guid.Empty && string.IsNullOrEmpty(teamId) && string.IsNullOrEmpty(channelId))
            return (null, null, null);

        // For example, team and channel set but credentials missing throws here, before any token
        // request is made.
        if(credentialsId == Guid.Empty)
            throw new Exception("Device variable 'teams_credentials_id' is not configured.");

        if(string.IsNullOrEmpty(teamId))
            throw new Exception("Device variable 'teams_team_id' is not configured.");

        if(string.IsNullOrEmpty(channelId))
            throw new Exception("Device variable 'teams_channel_id' is not configured.");

        // A token is fetched on every Create call, with no cancellation.
        var tokenData = await _credentialsClient.GetToken(credentialsId, CancellationToken.None);

        if(tokenData == null)
            throw new Exception("Cannot get token");

        var teamsClient = _container.Resolve<ITeamsClient>();
        // The token is set on whatever instance the container returns.
        teamsClient.SetToken(tokenData.Token);

        return (teamsClient, teamId, channelId);
    }

    public string GetLanguage()
    {
        return _deviceInfoProvider.GetDeviceVariableValue("teams_language", "en");
    }

    public CultureInfo GetCulture()
    {
        string language = GetLanguage();
        // An empty language falls back to "en" before it is converted to a culture.
        language = string.IsNullOrEmpty(language) ? "en" : language;
        return UiLanguageExtensions.LanguageToCulture(language);
    }
}
