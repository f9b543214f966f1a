/*
 * Declares a single call that returns the Siport integration settings as a DTO.
 */
using GalraNo.EventsManagement.Abstractions.Models.Settings;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public interface IEventSettingsApiKeyClient
    {
        Task<SiportIntegrationSettingsDto> GetEventSiportSettings(CancellationToken cancellationToken);
    }
}
