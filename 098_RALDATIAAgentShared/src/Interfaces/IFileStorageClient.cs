/*
 * Declares asynchronous file storage calls: file and folder metadata by ids, downloading a file by
 * URL as bytes, and listing the file ids in folders filtered by file type.
 */
using GalraNo.FileStorage.Abstractions.Models;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IFileStorageClient
{
    Task<FileDto[]> GetFileDtos(Guid[] ids, CancellationToken cancellationToken);

    Task<FolderDto[]> GetFolders(Guid[] ids, CancellationToken cancellationToken);

    Task<byte[]?> DownloadNextFile(string url, CancellationToken cancellationToken);

    Task<Guid[]> GetFoldersFilesIds(Guid[] ids, string[] fileTypes, CancellationToken cancellationToken);
}
