/*
 * Extends IFilesClient with batch calls: URL lookup by type with an optional expiry, expanding
 * folder ids to file ids, loading titles onto content models, and assigning a module to files.
 */
using GalraNo.Common.Models.Interfaces;
using GalraNo.FileStorage.Abstractions.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.FileStorage.Abstractions.Clients;

public interface IFilesClientAgent : IFilesClient
{
    Task LoadContentModelsTitles(IContentModel[] contentModels, CancellationToken cancellationToken);

    /// <summary>
    /// FillUrl and GetFileUrl use this method; their overloads without an expiry pass null for
    /// expires.
    /// </summary>
    Task<FileUrlDto[]> GetFilesUrls(Guid[] filesIds, UrlType urlType, DateTime? expires, CancellationToken cancellationToken);

    Task<Guid[]> GetFoldersFilesIds(Guid[] foldersIds, CancellationToken cancellationToken);

    Task UpdateFileModules(string module, System.Collections.Generic.IEnumerable<Guid> fileIds, CancellationToken cancellationToken);
}
