/*
 * Keeps published projects in an in-memory list mirrored to per-object files through the objects
 * repository, and works out which file ids a project needs. Initialize loads the stored projects
 * and should run before any lookup. Store and Remove then update the list and the files together.
 * File lookups also pull in files from the project's folders through the folders repository.
 */
using RALDATIA.Agent.Shared.Interfaces;
using GalraNo.Common.Domain.Extensions;
using GalraNo.ProjectManagement.Abstractions.Models;

namespace RALDATIA.Agent.Services;

public class ProjectsRepository : IProjectsRepository
{
    private readonly IObjectsRepository<PublishedProjectDto> _objectsRepository;
    private readonly IFoldersRepository _foldersRepository;
    private readonly List<PublishedProjectDto> _projects = new();

    public ProjectsRepository(IObjectsRepository<PublishedProjectDto> objectsRepository, IFoldersRepository foldersRepository)
    {
        _objectsRepository = objectsRepository;
        _foldersRepository = foldersRepository;
    }

    public void Initialize()
    {
        foreach (var objectId in _objectsRepository.GetObjectsIds())
        {
            var project = _objectsRepository.LoadFromFile(objectId);
            if (project != null)
                _projects.Add(project);
        }
    }

    public bool Store(PublishedProjectDto project)
    {
        var exitingProject = Get(project.Id);
        // A project with the same id and PublishedDate counts as already stored and is neither
        // replaced nor rewritten; a different date replaces it.
        if (exitingProject is not null && exitingProject.PublishedDate == project.PublishedDate)
            return false;

        // RemoveAll before Add keeps at most one entry per id.
        _projects.RemoveAll(x => x.Id == project.Id);
        _projects.Add(project);

        _objectsRepository.StoreToFile(project.Id, project);

        return true;
    }

    public void Remove(Guid id)
    {
        var existingProject = Get(id);
        if (existingProject != null)
        {
            _objectsRepository.Delete(id);
            _projects.Remove(existingProject);
        }
    }

    public void Remove(Guid[] ids)
    {
        foreach (var id in ids)
        {
            Remove(id);
        }
    }

    public Guid[] GetRootProjectsIds()
    {
        return _projects.Select(x => x.Id).ToArray();
    }

    public Guid[] GetFilesIds()
    {
        // Results are flattened across projects without de-duplication, so a file used by two
        // projects appears twice.
        return _projects.SelectMany(GetFilesIds).ToArray();
    }

    public Guid[] GetFilesIds(Guid projectId)
    {
        var showBoard = Get(projectId);

        return GetFilesIds(showBoard);
    }

    private Guid[] GetFilesIds(PublishedProjectDto? project)
    {
        if (project == null)
            return [];

        // Order is the project's own files, then the preview file if set, then files in its
        // folders; an unknown project gives an empty array.
        var retValue = project.Files.ToList();
        if (project.PreviewFileId != null)
        {
            retValue.Add(project.PreviewFileId.Value);
        }

        if (project.FoldersIds.ExistsAndAny())
        {
            retValue.AddRange(_foldersRepository.GetFilesFromFolders(project.FoldersIds).Select(x => x.Id));
        }

        return retValue.ToArray();
    }

    public PublishedProjectDto? Get(Guid projectId)
    {
        return _projects.FirstOrDefault(i => i.Id == projectId);
    }

    public Guid[] GetWayFindingsIds(Guid projectId)
    {
        var project = _projects.FirstOrDefault(x => x.Id == projectId);
        // An unknown project or a null list gives an empty array, never null.
        return project?.WayFindingsIds ?? [];
    }
}
