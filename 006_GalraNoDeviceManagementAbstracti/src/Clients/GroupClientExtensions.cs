/*
 * Group counterpart of the device name helpers. FillNames hands
 * ClientExtensions.FillStringProperties a lookup that resolves id batches through GetNames, which
 * calls the client's three-argument GetNames with null as the middle argument.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Dto;

namespace GalraNo.DeviceManagement.Abstractions.Clients
{
    public static class GroupClientExtensions
    {
        public static async Task FillNames<T>(this IGroupClient client, T[] items, Func<T, Guid?> getId, Action<T, string> setName, CancellationToken cancellationToken)
        {
            await ClientExtensions.FillStringProperties(async ids => await GetNames(client, ids, cancellationToken), items, getId, setName);
        }

        public static async Task<ObjectIdWithName[]> GetNames(this IGroupClient client, Guid[] ids, CancellationToken cancellationToken)
        {
            return await client.GetNames(ids, null, cancellationToken);
        }
    }
}
