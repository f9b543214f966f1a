/*
 * Keeps show boards in memory, mirrored to files through the objects repository, and derives the
 * ids of the projects, playlists and files their items refer to. Initialize loads the stored
 * boards and should run before any lookup. Store and Remove keep the list and the files in step.
 * Project ids are the ContentIds of items whose ContentType is Presentation, and playlist ids
 * those whose type is Playlist.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using GalraNo.Common.Domain.Enums;

namespace RALDATIA.Agent.Services;

public partial class ShowBoardsRepository : IShowBoardsRepository, IBaseRepository
{
    private readonly IObjectsRepository<ShowBoard> _objectsRepository;
    private readonly List<ShowBoard> _showBoards = new();

    public ShowBoardsRepository(IObjectsRepository<ShowBoard> objectsRepository)
    {
        _objectsRepository = objectsRepository;
    }

    public void Initialize()
    {
        foreach (var objectId in _objectsRepository.GetObjectsIds())
        {
            // As in ProjectsRepository, the loaded value is checked for null before it
            // is added to the list.
            var showBoard = _objectsRepository.LoadFromFile(objectId);
            if (showBoard != null)
                _showBoards.Add(showBoard);
        }
    }

    public bool Store(ShowBoard showBoard)
    {
        var existingShowBoard = Get(showBoard.Id);
        // When an existing board Equals the new one, Store returns false without touching the list
        // or the file.
        if (existingShowBoard != null && existingShowBoard.Equals(showBoard))
            return false;
        
        // RemoveAll before Add keeps at most one board per id.
        _showBoards.RemoveAll(x => x.Id == showBoard.Id);
        _showBoards.Add(showBoard);

        _objectsRepository.StoreToFile(showBoard.Id, showBoard);

        return true;
    }

    public void Remove(Guid id)
    {
        var existingShowBoard = _showBoards.FirstOrDefault(x => x.Id == id);
        if (existingShowBoard != null)
        {
            // An unknown id does nothing; otherwise the file is deleted before the list entry is
            // dropped.
            _objectsRepository.Delete(id);
            _showBoards.Remove(existingShowBoard);
        }
    }

    public Guid[] GetIds()
    {
        return _showBoards.Select(x => x.Id).ToArray();
    }

    public Guid[] GetFilesIds()
    {
        return _showBoards.SelectMany(GetFilesIds).ToArray();
    }

    public Guid[] GetProjectsIds()
    {
        // Results are flattened over all boards without de-duplication, so a project shown on two
        // boards is listed twice.
        return _showBoards.SelectMany(GetProjectsIds).ToArray();
    }

    public Guid[] GetPlaylistsIds()
    {
        return _showBoards.SelectMany(GetPlaylistsIds).ToArray();
    }

    public Guid[] GetFilesIds(Guid showBoardId)
    {
        var showBoard = _showBoards.FirstOrDefault(x => x.Id == showBoardId);
        // An unknown board id gives an empty array rather than null; the same holds for the two
        // lookups below.
        return showBoard != null ? GetFilesIds(showBoard) : Array.Empty<Guid>();
    }

    public Guid[] GetProjectsIds(Guid showBoardId)
    {
        var showBoard = _showBoards.FirstOrDefault(x => x.Id == showBoardId);
        return showBoard != null ? GetProjectsIds(showBoard) : Array.Empty<Guid>();
    }

    public Guid[] GetPlaylistsIds(Guid showBoardId)
    {
        var showBoard = _showBoards.FirstOrDefault(x => x.Id == showBoardId);
        return showBoard != null ? GetPlaylistsIds(showBoard) : Array.Empty<Guid>();
    }

    private Guid[] GetProjectsIds(ShowBoard showBoard)
    {
        return GetContentsIds(showBoard, ContentType.Presentation);
    }

    private Guid[] GetPlaylistsIds(ShowBoard showBoard)
    {
        return GetContentsIds(showBoard, ContentType.Playlist);
    }

    private Guid[] GetContentsIds(ShowBoard showBoard, params ContentType[] contentsTypes)
    {
        // Items without a ContentType or a ContentId are skipped. For example, an item of type
        // Playlist with a ContentId counts only when Playlist is among contentsTypes.
        return showBoard.Items.Where(i => i.ContentType.HasValue && contentsTypes.Contains(i.ContentType.Value) && i.ContentId.HasValue)
                        .Select(i => i.ContentId!.Value).ToArray();
    }

    public ShowBoard? Get(Guid showBoardId)
    {
        // Returns null when no board has the id.
        return _showBoards.FirstOrDefault(i => i.Id == showBoardId);
    }
}
