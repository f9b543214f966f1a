/*
 * Reassigns access levels for a card. Two company settings under the plugin-ereceptionist module
 * map the card to a user id and the visit type to group ids. The user is then fetched and the
 * matching levels are taken from a cached catalog. The user is updated with those levels over the
 * given window. When device variables or credentials change, the options provider, token service
 * and catalog are all reset, so the next call logs in and lists levels again. RegisterTypes wires
 * these services and the authenticated HTTP client.
 */
using RALDATIA.Common;
using RALDATIA.Integrations.Common;
using RALDATIA.Integrations.Salto.Dto;
using RALDATIA.Messages;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using GalraNo.Common.Client;
using GalraNo.UserManagement.Models.Clients;
using PubSub;

namespace RALDATIA.Integrations.Salto;

public class SaltoManager : ISaltoManager
{
    /// <summary>
    /// Setting keys holding a CardToUserMapItem array and a VisitTypeToGroupsMapItem array as JSON
    /// in the plugin-ereceptionist module.
    /// </summary>
    public const string CardToUserMappingKey = "SALTO_CARD_USER_MAPPING";
    public const string VisitTypeToGroupsMappingKey = "SALTO_VISITTYPE_GROUPS_MAPPING";
    private readonly CompanySettingsManager _companySettingsManager;
    private readonly ISaltoClient _saltoClient;
    private readonly IOptionsProvider _optionsProvider;
    private readonly ITokenServiceSalto _tokenService;
    /// <summary>
    /// The access level catalog is fetched once and kept until the credentials change.
    /// </summary>
    private readonly AsyncLazyWithCancellation<UserAccessLevelSummary[]> _levelsFactory;

    public SaltoManager(
        CompanySettingsManager companySettingsManager,
        ISaltoClient saltoClient,
        ISubscriber subscriber,
        IOptionsProvider optionsProvider,
        ITokenServiceSalto tokenService)
    {
        _companySettingsManager = companySettingsManager;
        _saltoClient = saltoClient;
        _optionsProvider = optionsProvider;
        _tokenService = tokenService;
        // Both handlers clear the same three caches; without them a credentials change would keep
        // the old token, URL and level catalog.
        subscriber.Subscribe<DeviceVariablesChangedMessage>(this, OnDeviceVariablesChangedMessage);
        subscriber.Subscribe<CredentialsUpdatedMessage>(this, OnCredentialsUpdatedMessage);
        _levelsFactory = new AsyncLazyWithCancellation<UserAccessLevelSummary[]>(async c => await GetLevels(c));
    }

    public async Task ReAssignGroup(string cardId, string visitTypeShortName, DateTime start, DateTime end, CancellationToken cancellationToken)
    {
        // GetUserId returns -1 for an unmapped card, so any negative id means not found.
        var userId = await GetUserId(cardId, cancellationToken);
        if (userId < 0)
        {
            throw new InvalidOperationException($"Cannot map card id '{cardId}'");
        }

        // Throws if the map or the visit type entry is missing, before any remote call is made.
        var groupsIds = await GetGroupsIds(visitTypeShortName, cancellationToken);
        var userData = await _saltoClient.GetUserByIdCommon(userId, cancellationToken);
        // Filters the cached catalog to the configured ids; the catalog is fetched on first use
        // after construction or a reset.
        var accessLevels = (await _levelsFactory.GetValueAsync(cancellationToken)).Where(x => groupsIds.Contains(x.Id)).ToArray();

        // Example: groups [3, 7] with only level 3 in the catalog give one match for two ids, so
        // the message lists 7.
        if (accessLevels.Length != groupsIds.Length)
        {
            var accessLevelsGroups = accessLevels.Select(x => x.Id).ToArray();
            var notFoundGroups = groupsIds.Except(accessLevelsGroups).ToArray();
            throw new InvalidOperationException($"Access levels not found for groups: {string.Join(", ", notFoundGroups)}.");
        }

        // Replaces the user's whole access-level list with the matched levels, each valid from
        // start to end.
        await _saltoClient.UpdateUserAccessLevels(userData, accessLevels, start, end, cancellationToken);
    }

    private async Task<UserAccessLevelSummary[]> GetLevels(CancellationToken cancellationToken)
    {
        return await _saltoClient.GetUserAccessLevelSummaryList(cancellationToken);
    }

    private async Task<int> GetUserId(string cardId, CancellationToken cancellationToken)
    {
        // Cards are matched by exact, case-sensitive string comparison; if a card is listed twice,
        // the first entry wins.
        var map = await _companySettingsManager.GetCompanyModuleSettingJson<CardToUserMapItem[]>("plugin-ereceptionist", CardToUserMappingKey, cancellationToken);
        if (map == null)
        {
            throw new InvalidOperationException("Card to user map is not defined.");
        }

        var result = map.FirstOrDefault(x => x.Card == cardId);
        // -1 marks an unknown card for ReAssignGroup, which then throws.
        return result?.UserId ?? -1;
    }

    private async Task<int[]> GetGroupsIds(string visitTypeShortName, CancellationToken cancellationToken)
    {
        var map = await _companySettingsManager.GetCompanyModuleSettingJson<VisitTypeToGroupsMapItem[]>("plugin-ereceptionist", VisitTypeToGroupsMappingKey, cancellationToken);
        if (map == null)
        {
            throw new InvalidOperationException("Visit type to groups map is not defined.");
        }

        // The first entry with an exactly equal short name wins; a missing entry throws instead of
        // yielding no groups.
        var mappingItem = map.FirstOrDefault(x => x.VisitTypeShortName == visitTypeShortName);
        if (mappingItem == null)
        {
            throw new InvalidOperationException($"No map Visit type '{visitTypeShortName}' to groups ids.");
        }

        // An empty array is returned as is; ReAssignGroup then finds zero levels, passes the count
        // check and writes an empty access-level list.
        return mappingItem.GroupsIds;
    }

    /// <summary>
    /// Clears the cached credentials and client, the token and the level catalog, so the next
    /// ReAssignGroup logs in again and lists the levels again.
    /// </summary>
    private void OnDeviceVariablesChangedMessage(DeviceVariablesChangedMessage message)
    {
        _optionsProvider.Reset();
        _tokenService.ResetToken();
        _levelsFactory.Reset();
    }

    /// <summary>
    /// Same three resets as for device variable changes, since new credentials can change the user
    /// name, password and base URL.
    /// </summary>
    private void OnCredentialsUpdatedMessage(CredentialsUpdatedMessage message)
    {
        _optionsProvider.Reset();
        _tokenService.ResetToken();
        _levelsFactory.Reset();
    }

    public static void RegisterTypes(IServiceCollection services)
    {
        // Registered as a singleton, so one instance holds the level catalog and the message
        // subscriptions.
        services.AddSingleton<ISaltoManager, SaltoManager>();

        services.AddSingleton<OptionsProvider>();
        // IOptionsProvider resolves to the same OptionsProvider that BaseAddressHandler uses, so
        // one Reset clears cached settings for both login and request routing.
        services.AddSingleton<IOptionsProvider>(sp => sp.GetRequiredService<OptionsProvider>());
        services.AddSingleton<ITokenServiceSalto, TokenService>();
        
        // TryAdd leaves any existing registration of these handlers and the logger in place.
        services.TryAddTransient<TokenAuthHandler<ITokenServiceSalto>>();
        services.TryAddTransient<BaseAddressHandler<OptionsProvider>>();
        services.TryAddSingleton<HttpBodyLogger>();
        // Every SaltoClient request passes through the token handler and the base-address handler,
        // with bodies logged by HttpBodyLogger.
        services.AddHttpClient<ISaltoClient, SaltoClient>(client =>
        {
            client.BaseAddress = new Uri("http://placeholder/");  // real url will be set by BaseAddressHandler
        }).AddHttpMessageHandler<TokenAuthHandler<ITokenServiceSalto>>()
        .AddHttpMessageHandler<BaseAddressHandler<OptionsProvider>>()
        .AddLogger<HttpBodyLogger>();
    }
}
