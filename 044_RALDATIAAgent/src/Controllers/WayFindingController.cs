/*
 * Returns way-finding data for one stored entry: its floors as stored, or its categories arranged
 * as a tree. GetCategories maps the categories that have no ParentId, sorted by Order.
 * FillHierarchy then recursively attaches sorted children taken from the same flat array. An
 * unknown id throws NotFoundException before any mapping.
 */
using AutoMapper;
using RALDATIA.Agent.Shared.Exceptions;
using RALDATIA.Agent.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;
using GalraNo.Common.Extensions;
using GalraNo.WayFinding.Abstractions.Models;

namespace RALDATIA.Agent.Controllers;

[Route("api/[controller]")]
[ApiController]
public class WayFindingController : ControllerBase
{
    private readonly IWayFindingRepository _wayFindingRepository;
    private readonly IMapper _mapper;

    public WayFindingController(
        IWayFindingRepository wayFindingRepository,
        IMapper mapper)
    {
        _wayFindingRepository = wayFindingRepository;
        _mapper = mapper;
    }

    [HttpGet("{id}/floorsForBuilder")]
    public FloorInListForBuilderDto[] GetFloorsForBuilder(Guid id)
    {
        var wayFinding = _wayFindingRepository.Get(id);
        NotFoundException.ThrowIfNull(wayFinding, id);
        return wayFinding.Floors;
    }

    [HttpGet("{id}/category")]
    public CategoryTreeItemDto[] GetCategories(Guid id, CancellationToken cancellationToken = default)
    {
        var wayFinding = _wayFindingRepository.Get(id);
        NotFoundException.ThrowIfNull(wayFinding, id);

        var models = new List<CategoryTreeItemDto>();

        foreach (var entity in wayFinding.Categories
                     .Where(x => !x.ParentId.HasValue)
                     .OrderBy(x => x.Order))
        {
            var model = _mapper.Map<CategoryTreeItemDto>(entity);
            // Children are sorted by the same Order key as the roots.
            FillHierarchy(model, wayFinding.Categories, _mapper, x => x.Order);
            models.Add(model);
        }

        return models.ToArray();
    }

    public static void FillHierarchy(CategoryTreeItemDto model, CategoryDto[] entities, IMapper mapper,
        Func<CategoryDto, object> orderKeySelector)
    {
        // A model with a non-empty Id takes entities whose ParentId equals it; one whose Id is
        // Guid.Empty takes the parentless ones. Example: root A with children B (Order 2) and C
        // (Order 1) gets A.Children = [C, B].
        var children = entities.Where(f => model.Id != Guid.Empty ? f.ParentId == model.Id : f.ParentId.IsNullOrEmpty());
        children = children.OrderBy(orderKeySelector).ToArray();

        model.Children = mapper.Map<CategoryTreeItemDto[]>(children);

        foreach (var child in model.Children)
        {
            FillHierarchy(child, entities, mapper, orderKeySelector);
        }
    }
}
