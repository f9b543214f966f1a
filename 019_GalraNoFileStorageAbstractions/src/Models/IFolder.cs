/*
 * Adds folder type and link and share flags to the hierarchy item contract; FolderDto implements
 * it for itself.
 */
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.FileStorage.Abstractions.Models;

public interface IFolder<T> : IHierarchyItem<T>
{
    FolderType FolderType { get; set; }
    bool IsLink { get; set; }
    bool IsShared { get; set; }
}
