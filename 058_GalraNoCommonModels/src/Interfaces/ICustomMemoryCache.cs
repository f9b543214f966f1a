/*
 * Cache contract implemented by CustomMemoryCache: typed get and set, get-or-create with a
 * factory, and eviction of one key or of every tracked entry.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;

namespace GalraNo.Common.Models.Interfaces
{
    public interface ICustomMemoryCache
    {
        TItem Set<TItem>(object key, TItem value, MemoryCacheEntryOptions options);
        
        bool TryGetValue<TItem>(object key, out TItem value);

        Task<T> TryGetOrSet<T>(string key, Func<Task<T>> factory, MemoryCacheEntryOptions options);
        
        void Reset();
    
        void Reset(object key);
    }
}
