using RALDATIA.Agent.Shared.Interfaces;
using GalraNo.WayFinding.Abstractions.Models;

namespace RALDATIA.Agent.Services;

/// <summary>
/// In-memory list of published way findings, backed by the object store. Every change goes to both.
/// </summary>
public class WayFindingRepository : IWayFindingRepository
{
    private readonly IObjectsRepository<PublishedWayFindingDto> _objectsRepository;
    private readonly List<PublishedWayFindingDto> _wayFindings = new();

    public WayFindingRepository(IObjectsRepository<PublishedWayFindingDto> objectsRepository)
    {
        _objectsRepository = objectsRepository;
    }

    public void Initialize()
    {
        foreach (var objectId in _objectsRepository.GetObjectsIds())
        {
            var wayFinding = _objectsRepository.LoadFromFile(objectId);
            if (wayFinding != null)
                _wayFindings.Add(wayFinding);
        }
    }

    /// <summary>
    /// A way finding whose ModifiedDate is unchanged is the same one and is not rewritten; returns
    /// false in that case.
    /// </summary>
    public bool Store(PublishedWayFindingDto wayFinding)
    {
        var existingWayFinding = Get(wayFinding.Id);
        if (existingWayFinding != null && existingWayFinding.ModifiedDate == wayFinding.ModifiedDate)
            return false;

        _wayFindings.RemoveAll(x => x.Id == wayFinding.Id);
        _wayFindings.Add(wayFinding);

        _objectsRepository.StoreToFile(wayFinding.Id, wayFinding);

        return true;
    }

    public void Remove(Guid id)
    {
        var existingWayFinding = Get(id);
        if (existingWayFinding != null)
        {
            _objectsRepository.Delete(id);
            _wayFindings.Remove(existingWayFinding);
        }
    }

    public Guid[] GetIds()
    {
        return _wayFindings.Select(x => x.Id).ToArray();
    }

    public PublishedWayFindingDto Get(Guid wayFindingId)
    {
        return _wayFindings.FirstOrDefault(x => x.Id == wayFindingId);
    }

    public Guid[] GetFilesIds()
    {
        return _wayFindings.SelectMany(GetFilesIds).ToArray();
    }

    public Guid[] GetFilesIds(Guid wayFindingId)
    {
        return GetFilesIds(Get(wayFindingId));
    }

    /// <summary>
    /// The floors' map files and their other files, then the categories' own images.
    /// </summary>
    private static Guid[] GetFilesIds(PublishedWayFindingDto wayFinding)
    {
        if (wayFinding == null)
            return [];

        var floors = wayFinding.Floors ?? [];
        var categories = wayFinding.Categories ?? [];
        return floors.Where(x => x.MapFileId.HasValue).Select(x => x.MapFileId!.Value)
            .Concat(floors.SelectMany(x => x.FilesIds ?? []))
            .Concat(categories.Where(x => x.CustomImageFileId.HasValue).Select(x => x.CustomImageFileId!.Value))
            .ToArray();
    }
}
