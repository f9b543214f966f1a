/*
 * Caches results of async calls on a wrapped service under the key "ServiceTypeName.functionKey",
 * so Call runs the function only when that key is missing. Entries use sliding expiration, 3600
 * seconds by default, and go through ICustomMemoryCache, so Reset can evict one key.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.Common.Models.Helpers
{
    public class CachedCall<TService>
    {
        private readonly ICustomMemoryCache _memoryCache;
        private readonly string _serviceName;

        public CachedCall(ICustomMemoryCache memoryCache, TService service)
        {
            _memoryCache = memoryCache;
            Service = service;
            _serviceName = typeof(TService).Name;
        }

        public TService Service { get; }

        /// <summary>
        /// Example: TService UserService with functionKey "all" gives the key "UserService.all";
        /// calls whose results differ need distinct functionKeys.
        /// </summary>
        public async Task<TResult> Call<TResult>(Func<TService, Task<TResult>> function, string functionKey, int expiration = 3600)
        {
            var key = $"{_serviceName}.{functionKey}";

            if (!_memoryCache.TryGetValue(key, out TResult result))
            {
                result = await function(Service);

                var cacheEntryOptions = new MemoryCacheEntryOptions()
                    .SetSlidingExpiration(TimeSpan.FromSeconds(expiration));

                _memoryCache.Set(key, result, cacheEntryOptions);
            }

            return result;
        }

        public void Reset(string functionKey)
        {
            var key = $"{_serviceName}.{functionKey}";

            _memoryCache.Reset(key);
        }
    }
}
