/*
 * Declares folder storage by id: store, get, remove one or many, list ids, and collect the files
 * they contain.
 */
using GalraNo.FileStorage.Abstractions.Models;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IFoldersRepository
{
    void Initialize();

    bool Store(FolderDto folder);

    FolderDto? Get(Guid id);

    void Remove(Guid id);

    void Remove(Guid[] ids);

    Guid[] GetIds();

    FileDto[] GetFilesFromFolders(Guid[] foldersIds);
}
