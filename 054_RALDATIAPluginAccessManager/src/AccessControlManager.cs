/*
 * Routes an access-control request for an event visitor to the integration chosen by an
 * AccessProvider value. On each call the implementation is resolved from the service provider,
 * then receives the event, visitor, event-visitor data and token unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Integrations.Dahua;
using Microsoft.Extensions.DependencyInjection;

namespace RALDATIA.Plugin.AccessManager;

public class AccessControlManager
{
    private readonly IServiceProvider _serviceProvider;

    public AccessControlManager(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public async Task AccessControl(AccessProvider provider, EventDto @event, VisitorDto visitor, EventVisitorDto eventVisitor, CancellationToken cancellationToken)
    {
        var accessProvider = ResolveProvider(provider);
        await accessProvider.AccessControl(@event, visitor, eventVisitor, cancellationToken);
    }

    /// <summary>
    /// Only Dahua maps to an implementation; any other value throws InvalidOperationException.
    /// GetRequiredService also throws when DahuaProvider is unregistered.
    /// </summary>
    private IAccessControlProvider ResolveProvider(AccessProvider provider) => provider switch
    {
        AccessProvider.Dahua => _serviceProvider.GetRequiredService<DahuaProvider>(),
        _ => throw new InvalidOperationException("Access provider is not supported.")
    };
}
