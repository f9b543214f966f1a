/*
 * Fills display names, and in one overload e-mails, onto an array of items. It collects each
 * item's Guid id, asks a caller-supplied lookup for those ids, then writes each returned name back
 * through a setter onto every item that carries that id. Null and empty Guids are dropped and
 * duplicates collapsed before the lookup, and no lookup happens when no ids remain. Items whose id
 * the lookup does not return keep their current values. The cached overload wraps the lookup so
 * cached names are served first and only the rest are fetched, then hands off to the plain
 * single-id overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalraNo.Common.Models.Dto;
using GalraNo.Common.Models.Helpers;
using GalraNo.Common.Models.Interfaces;
using Microsoft.Extensions.Caching.Memory;

namespace GalraNo.Common.Models
{
    public static class ClientExtensions
    {
        public static async Task FillStringProperties<T>(Func<Guid[], Task<ObjectIdWithName[]>> getDataFunc, T[] items, Func<T, Guid?> getId, Action<T, string> setName)
        {
            // Example: ids {A, null, A, Guid.Empty, B} reduce to [A, B].
            var ids = items
                .Select(getId)
                .Where(x => x != null && x != Guid.Empty)
                .Select(x => x.Value)
                .Distinct()
                .ToArray();

            if (ids.Any())
            {
                // GetDataInParts may split the ids into several concurrent calls to getDataFunc
                // and merges their results before anything is written.
                var data = await GetDataInPartsHelper.GetDataInParts(ids, getDataFunc);

                foreach (var item in data)
                {
                    // This scans every item for each returned record, and every match is written;
                    // three items sharing id A all get A's name.
                    foreach (var x in items.Where(x => getId(x) == item.Id))
                    {
                        setName(x, item.Name);
                    }
                }
            }
        }

        public static async Task FillStringProperties<T>(Func<Guid[], Task<ObjectIdWithName[]>> getDataFunc, T[] items, Func<T, Guid?> getId1,
            Func<T, Guid?> getId2, Action<T, string> setName1, Action<T, string> setName2)
        {
            // Union merges both id columns and removes duplicates, so an id used as getId1 on one
            // item and getId2 on another is requested once.
            var ids = items
                .Select(getId1)
                .Union(items.Select(getId2))
                .Where(x => x != null && x != Guid.Empty)
                .Select(x => x.Value)
                .Distinct()
                .ToArray();

            if (ids.Any())
            {
                // This overload sends the whole id set to getDataFunc in a single call rather than
                // through GetDataInParts.
                var data = await getDataFunc(ids);

                foreach (var item in data)
                {
                    foreach (var x in items.Where(x => getId1(x) == item.Id))
                    {
                        setName1(x, item.Name);
                    }

                    // The two id columns are checked separately, so one record fills both slots
                    // when getId1 and getId2 return the same id.
                    foreach (var x in items.Where(x => getId2(x) == item.Id))
                    {
                        setName2(x, item.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Single-id variant that also writes the e-mail of each id.
        /// </summary>
        public static async Task FillStringProperties<T>(Func<Guid[], Task<ObjectIdWithNameAndEmail[]>> getDataFunc, T[] items, Func<T, Guid?> getId,
            Action<T, string> setName, Action<T, string> setEmail)
        {
            var ids = items
                .Select(getId)
                .Where(x => x != null && x != Guid.Empty)
                .Select(x => x.Value)
                .Distinct()
                .ToArray();

            if (ids.Any())
            {
                var data = await GetDataInPartsHelper.GetDataInParts(ids, getDataFunc);

                foreach (var item in data)
                {
                    foreach (var x in items.Where(x => getId(x) == item.Id))
                    {
                        setName(x, item.Name);
                        // Name and e-mail come from the same record, so a null Email in the result
                        // is written through as null.
                        setEmail(x, item.Email);
                    }
                }
            }
        }

        /// <summary>
        /// Single-id variant that keeps each name in the cache under "{cacheKey}_{id}" for an hour
        /// and asks getDataFunc only for the ids not cached yet.
        /// </summary>
        public static async Task FillStringProperties<T>(Func<Guid[], Task<ObjectIdWithName[]>> getDataFunc, T[] items, Func<T, Guid?> getId,
            Action<T, string> setName, ICustomMemoryCache cache, string cacheKey)
        {
            // This lambda becomes getDataFunc of the first overload, so it runs once per batch
            // that GetDataInParts produces.
            await FillStringProperties(async ids =>
            {
                var result = new List<ObjectIdWithName>();
                var missingIds = new List<Guid>();
                foreach (var id in ids)
                {
                    // The key is cacheKey, an underscore and the id; for example, cacheKey "users"
                    // and id A give "users_A".
                    if (cache.TryGetValue($"{cacheKey}_{id}", out string name))
                    {
                        result.Add(new ObjectIdWithName(id, name));
                    }
                    else
                    {
                        missingIds.Add(id);
                    }
                }

                // When every id in the batch is cached, getDataFunc is not called at all.
                if (missingIds.Any())
                {
                    var data = await getDataFunc(missingIds.ToArray());
                    foreach (var item in data)
                    {
                        // Only records the lookup returns are cached, so ids it does not return
                        // are requested again on the next call.
                        cache.Set($"{cacheKey}_{item.Id}", item.Name,
                            new MemoryCacheEntryOptions { AbsoluteExpirationRelativeToNow = TimeSpan.FromSeconds(3600) });
                    }

                    // Cached and freshly fetched records are merged into the single array the
                    // outer overload consumes.
                    result.AddRange(data);
                }

                return result.ToArray();
            }, items, getId, setName);
        }
    }
}
