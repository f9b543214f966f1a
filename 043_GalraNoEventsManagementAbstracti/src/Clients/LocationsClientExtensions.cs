/*
 * Passes a lookup that asks the locations client for names by id to the shared
 * ClientExtensions.FillStringProperties, together with the items, the id getter and the name
 * setter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public static class LocationsClientExtensions
    {
        public static async Task FillNames<T>(this ILocationsClient client, T[] items, Func<T, Guid?> getId,
            Action<T, string> setName, CancellationToken cancellationToken)
        {
            await ClientExtensions.FillStringProperties(async ids => await client.GetNames(ids, cancellationToken), items, getId, setName);
        }
    }
}
