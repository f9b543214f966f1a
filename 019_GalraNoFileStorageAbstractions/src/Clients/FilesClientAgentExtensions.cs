/*
 * Extension methods that let callers of IFilesClientAgent get file URLs and names for whole arrays
 * of their own items, or for a single id. The batch methods read the ids through a getter delegate
 * and keep only the distinct non-null ones. They make one GetFilesUrls or GetFilesNames call and
 * pass each returned value to a setter delegate for every item that has that id. The Thumbnail,
 * Preview and File variants only choose the UrlType handed to FillUrl. The single-id overloads and
 * the overloads without an expiry forward to the interface method with a one-element array or a
 * null expiry.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models.Interfaces;
using GalraNo.FileStorage.Abstractions.Models;

namespace GalraNo.FileStorage.Abstractions.Clients;

public static class FilesClientAgentExtensions
{
    public static async Task FillThumbnailUrl<T>(this IFilesClientAgent client, T[] items, Func<T, Guid?> getId, Action<T, string> setUrl, CancellationToken cancellationToken)
    {
        await FillUrl(client, items, getId, setUrl, UrlType.Thumbnail, cancellationToken);
    }

    public static async Task FillPreviewUrl<T>(this IFilesClientAgent client, T[] items, Func<T, Guid?> getId, Action<T, string> setPreview, CancellationToken cancellationToken)
    {
        await FillUrl(client, items, getId, setPreview, UrlType.Preview, cancellationToken);
    }

    public static async Task FillFileUrl<T>(this IFilesClientAgent client, T[] items, Func<T, Guid?> getId, Action<T, string> setUrl, CancellationToken cancellationToken)
    {
        await FillUrl(client, items, getId, setUrl, UrlType.File, cancellationToken);
    }

    public static async Task FillUrl<T>(this IFilesClientAgent client, T[] items, Func<T, Guid?> getId, Action<T, string> setUrl, UrlType urlType, CancellationToken cancellationToken)
    {
        // Null ids are dropped and duplicates are merged, so items with ids [a, a, null, b]
        // produce one request for [a, b].
        var filesIds = items
            .Select(getId)
            .Where(x => x.HasValue)
            .Select(x => x.Value)
            .Distinct()
            .ToArray();

        // With no ids there is nothing to ask for, so the remote call is skipped and the items
        // stay untouched.
        if (!filesIds.Any())
        {
            return;
        }

        var urls = await client.GetFilesUrls(filesIds, urlType, cancellationToken: cancellationToken);

        // Items whose id is not in the reply are left unchanged, and items that share an id all
        // get the same URL. getId runs again for every item for each returned URL, so the work
        // grows with items times URLs.
        foreach (var url in urls)
        {
            foreach (var item in items.Where(x => getId(x) == url.Id))
            {
                setUrl(item, url.Url);
            }
        }
    }

    public static async Task FillNames<T>(this IFilesClientAgent client, T[] items, Func<T, Guid?> getId, Action<T, string> setName, CancellationToken cancellationToken)
    {
        // Unlike FillUrl, this method has no empty check, so GetFilesNames is called even when the
        // id array is empty.
        var filesIds = items
            .Select(getId)
            .Where(x => x.HasValue)
            .Select(x => x.Value)
            .Distinct()
            .ToArray();

        var names = await client.GetFilesNames(filesIds, cancellationToken);

        foreach (var url in names)
        {
            foreach (var item in items.Where(x => getId(x) == url.Id))
            {
                setName(item, url.Name);
            }
        }
    }

    public static async Task<string> GetFileName(this IFilesClientAgent client, Guid fileId, CancellationToken cancellationToken)
    {
        var data = await client.GetFilesNames(new[] { fileId }, cancellationToken);
        // An empty reply gives null; otherwise the name of the first returned entry is used.
        if (!data.Any())
        {
            return null;
        }

        return data[0].Name;
    }

    /// <summary>
    /// Gets document extension with '.' 
    /// Ex. ".png", returns null if the file doesn't exits.
    /// </summary>
    /// <param name="client"></param>
    /// <param name="fileId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public static async Task<string> GetFileExtension(this IFilesClientAgent client, Guid fileId, CancellationToken cancellationToken)
    {
        var fileName = await GetFileName(client, fileId, cancellationToken);
        // Path.GetExtension returns null for a null name, so a file with no returned name yields
        // null. A name without a dot yields an empty string.
        return System.IO.Path.GetExtension(fileName);
    }


    public static async Task<FileUrlDto> GetFileUrl(this IFilesClientAgent client, Guid fileId, UrlType urlType, DateTime? expires, CancellationToken cancellationToken)
    {
        var urls = await client.GetFilesUrls(new[] { fileId }, urlType, expires, cancellationToken);
        // FirstOrDefault gives null when no URL comes back for the id.
        return urls.FirstOrDefault();
    }

    public static async Task<FileUrlDto> GetFileUrl(this IFilesClientAgent client, Guid fileId, UrlType urlType, CancellationToken cancellationToken)
    {
        return await GetFileUrl(client, fileId, urlType, null, cancellationToken);
    }

    public static async Task<FileUrlDto[]> GetFilesUrls(this IFilesClientAgent client, Guid[] filesIds, UrlType urlType, CancellationToken cancellationToken)
    {
        // Forwards with a null expiry, for callers that do not set one.
        return await client.GetFilesUrls(filesIds, urlType, null, cancellationToken);
    }
}
