/*
 * Adds convenience calls to the companies client. One is a name lookup with its middle argument
 * fixed to null, another is a cached list of company ids with a matching reset, and a third fills
 * company names into any item type through the shared FillStringProperties routine.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models.Dto;
using GalraNo.Common.Models.Helpers;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.UserManagement.Models.Clients;

public static class CompaniesClientAgentExtensions
{
    public static async Task<CompanyNameDto[]> GetNames(this ICompaniesClientAgent client, Guid[] ids, CancellationToken cancellationToken)
    {
        return await client.GetNames(ids, null, cancellationToken);
    }

    /// <summary>
    /// Caches under the key "GetCompaniesOutOfMonitoring" and passes 3600 to Call. The lookup sends
    /// an empty id array and false, then keeps only the Id of each returned name.
    /// </summary>
    public static async Task<Guid[]> GetCompaniesOutOfMonitoring(this CachedCall<ICompaniesClientAgent> client, CancellationToken cancellationToken)
    {
        return await client.Call(async x =>
        {
            var dto = await x.GetNames(Array.Empty<Guid>(), false, cancellationToken);
            return dto.Select(y => y.Id).ToArray();
        }, nameof(GetCompaniesOutOfMonitoring), 3600);
    }

    /// <summary>
    /// Clears the entry that GetCompaniesOutOfMonitoring stores, because both use the same nameof
    /// key.
    /// </summary>
    public static void ResetGetCompaniesOutOfMonitoring(this CachedCall<ICompaniesClientAgent> client)
    {
        client.Reset(nameof(GetCompaniesOutOfMonitoring));
    }

    /// <summary>
    /// Passes a loader that maps each company to an ObjectIdWithName, along with the cache and the
    /// "Companies" label.
    /// </summary>
    public static async Task FillNames<T>(
        this ICompaniesClientAgent client,
        T[] items,
        Func<T, Guid?> getId,
        Action<T, string> setName,
        ICustomMemoryCache cache,
        CancellationToken cancellationToken)
    {
        await GalraNo.Common.Models.ClientExtensions.FillStringProperties(
                      async ids =>
                      {
                          var names = await client.GetNames(ids, cancellationToken);
                          return names.Select(x => new ObjectIdWithName(x.Id, x.Name)).ToArray();
                      }, items, getId, setName, cache, "Companies");
    }
}
