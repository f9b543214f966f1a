/*
 * Fills location names into items the caller supplies. FillStringProperties receives a loader that
 * fetches names for a set of ids and turns each result into an ObjectIdWithName. It also receives
 * the getId delegate, which reads each item's id, and the setName delegate, which writes the name
 * back.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Dto;

namespace GalraNo.UserManagement.Models.Clients;

public static class LocationNamesClientExtensions
{
    public static async Task FillNames<T>(
        this ILocationNamesClient client,
        T[] items,
        Func<T, Guid?> getId,
        Action<T, string> setName,
        CancellationToken cancellationToken)
    {
        await ClientExtensions.FillStringProperties(
                      async ids =>
                      {
                          var names = await client.GetNames(ids, cancellationToken);
                          return names.Select(x => new ObjectIdWithName(x.Id, x.Name)).ToArray();
                      }, items, getId, setName);
    }
}
