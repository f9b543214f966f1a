/*
 * Registers one AutoMapper map, from CategoryDto to CategoryTreeItemDto, matched by member names.
 */
using AutoMapper;
using GalraNo.WayFinding.Abstractions.Models;

namespace RALDATIA.Agent.Mapping
{
    /// <summary>
    /// Mapping class.
    /// </summary>
    public class WayFindingProfile : AutoMapper.Profile
    {
        public WayFindingProfile()
        {
            CreateMap<CategoryDto, CategoryTreeItemDto>();
        }  
    }
}
