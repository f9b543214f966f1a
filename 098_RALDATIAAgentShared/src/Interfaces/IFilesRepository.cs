/*
 * Declares local file access: path and MIME type by id, files in given folders, and asynchronous
 * metadata updates.
 */
using GalraNo.FileStorage.Abstractions.Models;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IFilesRepository
{
    void Initialize();

    string ResolvePath(Guid fileId);

    string ResolveMimeType(Guid fileId);

    FileDto[] GetFilesFromFolders(Guid[] foldersIds);

    Task<FileDto> UpdateFileMetadata(string fileDirectory, string fileCustomName, Guid fileId, FileDto dto, CancellationToken cancellationToken);
}
