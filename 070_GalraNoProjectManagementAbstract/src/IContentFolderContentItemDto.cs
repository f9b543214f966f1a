/*
 * Describes an item with an id that can be marked as a link and as shared.
 */
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public interface IContentFolderContentItemDto : IModelWithId
    {
        bool IsLink { get; set; }
        bool IsShared { get; set; }
    }
}
