/*
 * Asynchronous contract for device groups: paged search, lookup, create, update and delete by
 * Guid, sending a method call with object parameters to a group's devices, and a batch name
 * lookup.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Dto;
using GalraNo.DeviceManagement.Abstractions.Models;

// ReSharper disable once CheckNamespace
namespace GalraNo.DeviceManagement.Abstractions.Clients
{
    public interface IGroupClient
    {
        /// <summary>
        /// The parameter order differs from IDeviceClient.GetDevicesAsync, with search first here,
        /// so positional callers must not assume the same layout.
        /// </summary>
        Task<QueryList<GroupDto>> GetGroupsAsync(string search = null,
                                                 int? startIndex  = null,
                                                 int? endIndex   = null,
                                                 Guid? companyId = null,
                                                 CancellationToken cancellationToken = default(CancellationToken));

        Task<GroupDto> GetGroupAsync(Guid groupId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Returns the new group's id as a Guid, unlike device creation, which returns a string.
        /// </summary>
        Task<Guid> CreateGroupAsync(GroupModel model, CancellationToken cancellationToken = default(CancellationToken));

        Task UpdateGroupAsync(Guid groupId, GroupModel model, CancellationToken cancellationToken = default(CancellationToken));

        Task DeleteGroupAsync(Guid groupId, CancellationToken cancellationToken = default(CancellationToken));

        Task SendMessageToGroupDevices(Guid groupId, string method, object[] parameters, CancellationToken cancellationToken);

        Task<ObjectIdWithName[]> GetNames(Guid[] ids, Guid? companyId, CancellationToken cancellationToken);
    }
}
