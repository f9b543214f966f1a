/*
 * Guest-user operations the manager relies on: look up by name, create from a raw JSON payload,
 * and delete by either name or id.
 */
using RALDATIA.Integrations.Cisco.Dto;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Integrations.Cisco;

public interface ICiscoIseClient
{
    Task<GetGuestUserResponse> GetGuestUser(string name, CancellationToken cancellationToken);

    Task CreateGuestUser(string json, CancellationToken cancellationToken);

    Task DeleteGuestUser(string name, CancellationToken cancellationToken);

    Task DeleteGuestUser(Guid id, CancellationToken cancellationToken);
}
