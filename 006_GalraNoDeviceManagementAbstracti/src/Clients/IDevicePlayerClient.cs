/*
 * One call that returns a DeviceConfigurationDto; it takes no device id, only a cancellation
 * token.
 */
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.DeviceManagement.Abstractions.Models;
using GalraNo.DeviceManagement.Domain.Shared;

namespace GalraNo.DeviceManagement.Abstractions.Clients
{
    public interface IDevicePlayerClient
    {
        Task<DeviceConfigurationDto> GetConfiguration(CancellationToken cancellationToken);
    }
}
