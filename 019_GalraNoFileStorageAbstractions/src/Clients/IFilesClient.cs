using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.FileStorage.Abstractions.Models;
using GalraNo.FileStorage.Abstractions.Models.ExtStorageFolder;

namespace GalraNo.FileStorage.Abstractions.Clients;

/// <summary>
/// Client contract for file, content, property and sync statistics calls on the storage service.
/// </summary>
public interface IFilesClient
{
    Task<FolderDto> GetCompanyRootFolder(CancellationToken cancellationToken);

    Task<Guid> CreateAndUploadFile(string name, string contentType, Stream content, CancellationToken cancellationToken);

    /// <summary>
    /// Only overload that takes both a company id and a preset file id.
    /// </summary>
    Task<Guid> CreateAndUploadFile(string name, string contentType, byte[] content, Guid? companyId, Guid? fileId, CancellationToken cancellationToken);

    Task<Guid> CreateAndUploadFile(string name, string contentType, Stream content, Guid? companyId, CancellationToken cancellationToken);

    Task UpdateAndUploadFile(Guid fileId, string contentType, Stream content, CancellationToken cancellationToken);

    Task UpdateAndUploadFile(Guid fileId, string contentType, byte[] content, CancellationToken cancellationToken);

    /// <summary>
    /// The flag chooses whether the call runs as an internal service.
    /// </summary>
    Task<byte[]> DownloadFile(Guid fileId, bool asInternalService, CancellationToken cancellationToken);

    /// <summary>
    /// Takes a part of a link instead of a file id.
    /// </summary>
    Task<byte[]> DownloadFileNoHeader(string urlPart);

    Task<Stream> DownloadFileAsStream(Guid fileId, CancellationToken cancellationToken);

    Task<string> DownloadFileAsString(Guid fileId, CancellationToken cancellationToken);

    /// <summary>
    /// Writes to the given path, reporting progress, and tells via the result whether a download
    /// took place.
    /// </summary>
    Task<DownloadFileResult> DownloadFileInParts(string destinationFilePath, Guid fileId, IProgress<byte> progress, CancellationToken cancellationToken);

    Task<FileNameDto[]> Search(string name, CancellationToken cancellationToken);

    /// <summary>
    /// Reads one property converted to T.
    /// </summary>
    Task<T> GetFileProperty<T>(Guid fileId, string key, CancellationToken cancellationToken);
    Task<FilePropertyDto[]> GetFilesProperties(Guid[] fileIds, string key, CancellationToken cancellationToken);

    Task SetFileProperty(Guid fileId, string key, string value, CancellationToken cancellationToken);

    /// <summary>
    /// Sets many properties on one file in one call.
    /// </summary>
    Task SetFileProperties(Guid fileId, Dictionary<string, string> properties, CancellationToken cancellationToken);

    /// <summary>
    /// Finds files whose property under the key matches any of the given values.
    /// </summary>
    Task<FilePropertyDto[]> GetFilesByPropertyValues(string key, string[] values, CancellationToken cancellationToken);
    /// <summary>
    /// Builds file metadata from a file on disk, not from the service.
    /// </summary>
    FileDto GetFileDtoFromMetadata(string destinationFilePath);

    /// <summary>
    /// Gets a file resource by the specified id.
    /// </summary>
    /// <param name="filesId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<FileDto> GetFile(Guid filesId, CancellationToken cancellationToken);

    /// <summary>
    /// Creates a new instance of a file resource and output the location of the newly created resource.
    /// </summary>
    /// <param name="command"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<Guid> CreateFile(CreateFileDto command, CancellationToken cancellationToken);

    /// <summary>
    /// Copies file stored in S3
    /// </summary>
    /// <param name="fileId"></param>
    /// <param name="data"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<Guid> CopyFile(Guid fileId, CopyFileDto data, CancellationToken cancellationToken);

    /// <summary>
    /// Updates file resources content.
    /// </summary>
    /// <param name="command"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task UpdateFile(UpdateFileDto command, CancellationToken cancellationToken);

    /// <summary>
    /// Uploads a file contents from the specified input stream.
    /// </summary>
    /// <param name="fileId"></param>
    /// <param name="contentType"></param>
    /// <param name="contentLength"></param>
    /// <param name="content"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task UploadFile(Guid fileId, string contentType, long contentLength, byte[] content, long? from = null, long? to = null, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Moves file to specified folder
    /// </summary>
    /// <param name="fileId"></param>
    /// <param name="folderId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task ChangeFolder(Guid fileId, Guid? folderId, CancellationToken cancellationToken);

    /// <summary>
    /// Notify usage service that used storage for organization was increased after uploading a file.
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task SendUsedStorageSizeChanged(CancellationToken cancellationToken);

    /// <summary>
    /// Deletes file
    /// </summary>
    /// <param name="fileId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task DeleteFile(Guid fileId, CancellationToken cancellationToken);

    /// <summary>
    /// Deletes file and first deletes all traces of the file from the database.
    /// </summary>
    /// <param name="fileId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task HardDeleteFile(Guid fileId, CancellationToken cancellationToken);

    /// <summary>
    /// Gets aggregated external folders sync statistics grouped by company for a given date interval.
    /// </summary>
    /// <param name="from">UTC start of interval (inclusive).</param>
    /// <param name="to">UTC end of interval (inclusive).</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Array of statistics per company.</returns>
    Task<ExtStorageFolderStatisticsDto[]> GetFolderSyncStatistics(DateTime from, DateTime to, CancellationToken cancellationToken);

    /// <summary>
    /// Used by FillNames and GetFileName, which read the returned array by index and by id.
    /// </summary>
    Task<FileNameDto[]> GetFilesNames(Guid[] filesIds, CancellationToken cancellationToken);

    /// <summary>
    /// Copies stored content from one existing file into another.
    /// </summary>
    Task CopyFileContent(Guid sourceFileId, Guid destinationFileId, CancellationToken cancellationToken);
}
