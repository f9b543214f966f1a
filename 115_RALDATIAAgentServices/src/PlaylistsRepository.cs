/*
 * Keeps an in-memory cache of playlists mirrored to the objects repository, and answers queries
 * for the file, project and child-playlist ids in a playlist's items. Initialize loads the stored
 * playlists. Store replaces a playlist by id and writes it to storage only when the cached copy is
 * not Equal to the new one. Remove deletes from storage and the cache together. The id queries
 * return empty arrays for playlists that are not in the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using RALDATIA.Agent.Shared.Interfaces;
using GalraNo.Common.Domain.Enums;
using GalraNo.ProjectManagement.Domain.Shared.Enums;
using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Services;

public class PlaylistsRepository : IPlaylistsRepository
{
    readonly List<Playlist> _playlists = new List<Playlist>();
    private readonly IObjectsRepository<Playlist> _objectsRepository;

    public PlaylistsRepository(IObjectsRepository<Playlist> objectsRepository)
    {
        _objectsRepository = objectsRepository;
    }

    public void Initialize()
    {
        foreach (Guid objId in _objectsRepository.GetObjectsIds())
        {
            Playlist? playlist = _objectsRepository.LoadFromFile(objId);
            if (playlist != null)
            {
                _playlists.Add(playlist);
            }
        }
    }

    public bool Store(Playlist playlist)
    {
        Playlist? stored = Get(playlist.Id);
        // Whether anything is written depends entirely on Playlist's Equals.
        if ((stored != null) && stored.Equals(playlist))
        {
            return false;
        }

        // Removing by id before adding leaves exactly one entry for this id in the list.
        _playlists.RemoveAll(x=>x.Id == playlist.Id);
        _playlists.Add(playlist);
        _objectsRepository.StoreToFile(playlist.Id, playlist);
        return true;
    }

    public void Remove(Guid id)
    {
        var playlist = _playlists.FirstOrDefault(x => x.Id == id);
        if (playlist != null)
        {
            _objectsRepository.Delete(id);
            _playlists.Remove(playlist);
        }
    }

    public Guid[] GetIds()
    {
        return _playlists.Select(x => x.Id).ToArray();
    }

   
    public Guid[] GetFilesIds()
    {
        // Ids are not deduplicated across playlists, so a file used by two playlists appears
        // twice.
        return _playlists.SelectMany(GetFilesIds).ToArray();
    }

    public Guid[] GetFilesIds(Guid playlistId)
    {
        Playlist? playlist = _playlists.FirstOrDefault(x => x.Id == playlistId);
        return GetFilesIds(playlist);
    }

    Guid[] GetFilesIds(Playlist? playlist)
    {
        if (playlist == null)
        {
            return [];
        }

        // File item ids are deduplicated, but background audio ids are appended without that step,
        // so an id present in both lists appears twice.
        var resultIds = playlist.Items.Where(i => i.ContentType == ContentType.File)
            .Select(i => i.ContentId).Distinct().ToList();
        
        // Background audio ids are included only when the playlist's background audio type is
        // AudioFiles.
        if (playlist.BackgroundAudioType == BackgroundAudioSourceType.AudioFiles)
            resultIds.AddRange(playlist.BackgroundAudioItems);

        return resultIds.ToArray();
    }

    public Playlist? Get(Guid playlistId)
    {
        return _playlists.FirstOrDefault(i => i.Id == playlistId);
    }
    
    public Guid[] GetProjectsIds(Guid playlistId)
    {
        Playlist? playlist = _playlists.FirstOrDefault(x => x.Id == playlistId);
        return GetProjectsIds(playlist);
    }

    Guid[] GetProjectsIds(Playlist? playlist)
    {
        if (playlist == null)
        {
            return [];
        }

        return GetContentsIds(playlist, ContentType.Project);
    }

    public Guid[] GetChildPlaylistsIds(Guid playlistId, bool onlyOwn = true)
    {
        // A stack drives a depth-first walk of nested playlists.
        Stack<Guid> handleIds = [];
        List<Guid> resultList = [];

        handleIds.Push(playlistId);

        // The do-while body runs at least once. With onlyOwn left true it stops after the direct
        // children; otherwise it descends further. For example, if A holds B and B holds C,
        // onlyOwn gives [B] and false gives [B, C].
        do
        {
            Guid parentId = handleIds.Pop();
            // A child id with no cached playlist contributes no further ids but is still listed.
            Playlist? parent = _playlists.FirstOrDefault(x => x.Id == parentId);
            Guid[] childrenIds = GetChildPlaylistsIds(parent);
            resultList.AddRange(childrenIds);
            foreach (Guid id in childrenIds)
                handleIds.Push(id);
        } while (!onlyOwn && handleIds.Any());
        return resultList.ToArray();
    }

    Guid[] GetChildPlaylistsIds(Playlist? playlist)
    {
        if (playlist == null)
        {
            return [];
        }

        return GetContentsIds(playlist, GalraNo.Common.Domain.Enums.ContentType.Playlist);
    }

    /// <summary>
    /// Items are matched on any of the given types, and repeated content ids are kept.
    /// </summary>
    Guid[] GetContentsIds(Playlist playlist, params ContentType[] contentsTypes)
    {
        return playlist.Items.Where(i => contentsTypes.Contains(i.ContentType))
            .Select(i => i.ContentId).ToArray();
    }
}
