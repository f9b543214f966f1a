/*
 * Declares file download operations: fetching a file's metadata, and downloading a file in parts,
 * either from its metadata or into a directory and name the caller chooses, with progress
 * reporting and cancellation. Two events announce downloaded previews and updated content.
 */
using RALDATIA.Agent.GalraNoClient.Models;
using DownloadFileResult = RALDATIA.Agent.GalraNoClient.Models.DownloadFileResult;
using RALDATIA.Agent.GalraNoClient.Services.DownloadProgress;
using GalraNo.FileStorage.Abstractions.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Agent.GalraNoClient.Services.Interfaces
{
    public interface IDownloadService
    {
        event EventHandler<ContentPreviewDownloadedEventArgs> ContentPreviewDownloaded;
        event EventHandler<ContentUpdatedEventArgs> ContentUpdated;

        Task<DownloadFileResult> DownloadFileCustomNameInParts(string fileDirectory, Guid fileId, string fileName, DownloadFileProgress progress, CancellationToken cancellationToken);

        Task<DownloadFileResult> DownloadFileInParts(Guid fileId, FileDto fileMetadata, DownloadFileProgress progress, CancellationToken cancellationToken);

        /// <summary>
        /// The result is nullable, so callers must handle a missing FileDto.
        /// </summary>
        Task<FileDto?> DownloadFileMetadata(Guid fileId, CancellationToken cancellationToken);
    }
}
