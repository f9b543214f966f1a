/*
 * Serves the language list from IMemoryCache when present, and otherwise fetches it from the
 * Languages endpoint and caches it. GetLanguages builds the request directly and never touches the
 * cache.
 */
using Microsoft.Extensions.Caching.Memory;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models;
using GalraNo.UserManagement.Models;
using GalraNo.UserManagement.Models.Clients;

namespace GalraNo.UserManagement.Clients;

public class LanguageClient : ILanguageClientAgent
{
    private readonly IMemoryCache _memoryCache;
    private readonly HttpClient _httpClient;
    private const string LanguagesControllerUrl = "Languages";

    public LanguageClient(IMemoryCache memoryCache, HttpClient httpClient)
    {
        _memoryCache = memoryCache;
        _httpClient = httpClient;
    }
    
    public async Task<QueryList<LanguageDto>> GetLanguagesAsync(CancellationToken cancellationToken = default)
    {
        // The controller URL doubles as the cache key, so any other entry stored under "Languages"
        // in the same cache would be read as this list.
        if (_memoryCache.TryGetValue(LanguagesControllerUrl, out QueryList<LanguageDto> languages)) 
            return languages;
        
        // The fetch passes no start or end index, so the cached list is whatever the server
        // returns for an unbounded request.
        languages = await GetLanguages(cancellationToken: cancellationToken);
        // With a sliding expiry, each read within 120 minutes extends the entry's life, so a list
        // read often may never refresh.
        var cacheEntryOptions = new MemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromMinutes(120));
        _memoryCache.Set(LanguagesControllerUrl, languages, cacheEntryOptions);
        
        return languages;
    }
    
    public async Task<QueryList<LanguageDto>> GetLanguages(int? startIndex = null, int? endIndex = null, CancellationToken cancellationToken = default)
    {
        var url = LanguagesControllerUrl;

        // Only supplied bounds are appended. For example, startIndex 0 with endIndex 49 adds both,
        // and endIndex alone adds just that one.
        if (startIndex.HasValue)
        {
            url = url.AddParameter("startIndex", startIndex.Value);
        }

        if (endIndex.HasValue)
        {
            url = url.AddParameter("endIndex", endIndex.Value);
        }

        return await _httpClient.Get<QueryList<LanguageDto>>(url, cancellationToken);
    }
}
