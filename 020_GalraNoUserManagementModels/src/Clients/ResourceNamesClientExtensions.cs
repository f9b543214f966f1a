/*
 * Fills resource names into items by giving FillStringProperties a loader that returns the
 * client's GetNames result unchanged, together with the delegates that read each id and write each
 * name.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Dto;

namespace GalraNo.UserManagement.Models.Clients;

public static class ResourceNamesClientExtensions
{
    public static async Task FillNames<T>(
        this IResourceNamesClient client,
        T[] items,
        Func<T, Guid?> getId,
        Action<T, string> setName,
        CancellationToken cancellationToken)
    {
        await ClientExtensions.FillStringProperties(async ids =>
                await client.GetNames(ids, cancellationToken), items,
            getId, setName);
    }
}
