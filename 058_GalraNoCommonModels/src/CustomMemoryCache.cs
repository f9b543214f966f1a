/*
 * Wraps an IMemoryCache so that every entry written through Set or TryGetOrSet also expires when
 * Reset() cancels a shared token. That gives a clear-all for those entries without tracking their
 * keys. The token source and the per-key lock map are static, so all instances in the process
 * share them. TryGetOrSet checks the cache, takes a per-key semaphore, then checks again before
 * running the factory, so callers that waited on the lock find the stored value.
 */
using System;
using System.Collections.Concurrent;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Primitives;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.Common.Models
{
    public class CustomMemoryCache : ICustomMemoryCache
    {
        private readonly IMemoryCache _memoryCache;

        public CustomMemoryCache(IMemoryCache memoryCache)
        {
            _memoryCache = memoryCache;
        }

        private static CancellationTokenSource _resetCacheToken = new CancellationTokenSource();
        private static readonly ConcurrentDictionary<string, SemaphoreSlim> Locks = new ConcurrentDictionary<string, SemaphoreSlim>();

        public TItem Set<TItem>(object key, TItem value, MemoryCacheEntryOptions options)
        {
            // Adds a change token to the caller's options; once Reset() cancels that token, this
            // entry is evicted.
            options = options.AddExpirationToken(new CancellationChangeToken(_resetCacheToken.Token));

            return _memoryCache.Set(key, value, options);
        }

        public bool TryGetValue<TItem>(object key, out TItem value)
        {
            return _memoryCache.TryGetValue(key, out value);
        }

        public async Task<T> TryGetOrSet<T>(string key, Func<Task<T>> factory, MemoryCacheEntryOptions options)
        {
            options = options.AddExpirationToken(new CancellationChangeToken(_resetCacheToken.Token));

            // Fast path for keys already cached, with no locking.
            if (_memoryCache.TryGetValue(key, out T result))
            {
                return result;
            }

            var myLock = Locks.GetOrAdd(key, _ => new SemaphoreSlim(1, 1));

            await myLock.WaitAsync();

            try
            {
                // Second check, because another caller may have filled the key while this one
                // waited on the semaphore.
                if (_memoryCache.TryGetValue(key, out result))
                {
                    return result;
                }

                // If the factory throws, nothing is cached and the finally block still releases
                // the lock.
                result = await factory();

                _memoryCache.Set(key, result, options);

                return result;
            }
            finally
            {
                myLock.Release();
                // The semaphore is dropped from the map after each use, so a later miss on the
                // same key creates a new one.
                Locks.TryRemove(key, out _);
            }
        }

        /// <summary>
        /// Evicts every entry written with the current token, then installs a fresh token for later
        /// writes.
        /// </summary>
        public void Reset()
        {
            _resetCacheToken.Cancel();
            _resetCacheToken.Dispose();
            _resetCacheToken = new CancellationTokenSource();
        }

        /// <summary>
        /// Removes one key only and leaves the shared token untouched.
        /// </summary>
        public void Reset(object key)
        {
            _memoryCache.Remove(key);
        }
    }
}
