/*
 * Fills a name on each item through the shared ClientExtensions.FillStringProperties helper, with
 * the receptions client as the source of names.
 */
using GalraNo.Common.Models;
using GalraNo.EventsManagement.Abstractions.Models;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public static class ReceptionsClientExtensions
    {
        public static async Task FillNames<T>(this IReceptionsClient receptionsClient, T[] items, Func<T, Guid?> getId,
             Action<T, string> setName, CancellationToken cancellationToken)
        {
            await ClientExtensions.FillStringProperties(
                async (ids) =>
                {
                    var names = await receptionsClient.GetNames(ids, cancellationToken);
                    // Maps each ReceptionNameDto to ObjectIdWithName, the same shape
                    // ILocationsClient.GetNames returns, so the shared helper receives one type.
                    return names.Select(x => new Common.Models.Dto.ObjectIdWithName(x.Id, x.Name)).ToArray();
                }, items, getId, setName);
        }
    }
}
