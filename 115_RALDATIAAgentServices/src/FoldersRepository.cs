/*
 * Keeps an in-memory list of folders mirrored to persistent storage through the objects
 * repository, and uses it to filter files returned by the files repository. Initialize loads every
 * stored folder into the list, so Get, Store and the file filter only see persisted folders after
 * it has run. Store and Remove change the list and the storage together. The file filter compares
 * each deleted file's deletion time with its folder's deletion time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALDATIA.Agent.Shared.Interfaces;
using GalraNo.FileStorage.Abstractions.Models;
using GalraNo.ProjectManagement.Domain.Shared.Enums;
namespace RALDATIA.Agent.Services;

public class FoldersRepository : IFoldersRepository
{
    readonly List<FolderDto> _folders = [];
    private readonly IObjectsRepository<FolderDto> _objectsRepository;
    private readonly IFilesRepository _filesRepository;

    public FoldersRepository(IObjectsRepository<FolderDto> objectsRepository, IFilesRepository filesRepository)
    {
        _objectsRepository = objectsRepository;
        _filesRepository = filesRepository;
    }

    public void Initialize()
    {
        foreach (Guid objId in _objectsRepository.GetObjectsIds())
        {
            var folder = _objectsRepository.LoadFromFile(objId);
            if (folder != null)
            {
                _folders.Add(folder);
            }
        }
    }

    public bool Store(FolderDto folder)
    {
        // An existing entry counts as unchanged when only ModifiedDate and DeletedDate match; no
        // other fields are compared, so an edit without a new modified date returns false and is
        // not saved.
        FolderDto? stored = Get(folder.Id);
        if (stored != null && stored.ModifiedDate == folder.ModifiedDate && stored.DeletedDate == folder.DeletedDate)
        {
            return false;
        }
        // Removing by id before adding leaves exactly one entry for this id in the list.
        _folders.RemoveAll(x=>x.Id == folder.Id);
        _folders.Add(folder);
        _objectsRepository.StoreToFile(folder.Id, folder);
        return true;
    }

    public FolderDto? Get(Guid id)
    {
        return _folders.FirstOrDefault(x => x.Id == id);
    }

    public void Remove(Guid id)
    {
        var folder = Get(id);
        if (folder != null)
        {
            _objectsRepository.Delete(id);
            _folders.Remove(folder);
        }
    }

    public void Remove(Guid[] ids)
    {
        foreach (var id in ids)
        {
            Remove(id);
        }
    }

    public Guid[] GetIds()
    {
        return _folders.Select(x => x.Id).ToArray();
    }

    public FileDto[] GetFilesFromFolders(Guid[] foldersIds)
    {
        var filesFromFolders = _filesRepository.GetFilesFromFolders(foldersIds);
        return filesFromFolders.Where(file =>
        {
            //if deleted - compare time with file.DeletedFromGallery and check diff.
            if (!file.DeletedFromGallery.HasValue)
            {
                // Files not marked as deleted from the gallery are always kept.
                return true;
            }
            // First throws if the file's folder is not in the list, and FolderId must have a value
            // here.
            var folder = _folders.First(f=>f.Id == file.FolderId!.Value);
            if (!folder.DeletedDate.HasValue)
            {
                // A deleted file whose folder is still live is dropped.
                return false;
            }
            // For example, a folder deleted at second 12.4 and a file at second 13.2 give a diff
            // of 0.8, so the file is kept; a diff of 1.5 drops it.
            var diff =Math.Abs((file.DeletedFromGallery.Value - folder.DeletedDate.Value).TotalSeconds);
            return diff <=1;
        }).ToArray();
    }
}
