/*
 * One board item's placement: Top, Left, Width and Height are board percentages, and WidthPx and
 * HeightPx apply when the matching percentage is null.
 */
using System;

namespace GalraNo.ProjectManagement.Domain.Shared.Interfaces
{
    public interface IShowBoardItem
    {
        Guid? ContentId { get; }

        double Top { get; }

        double Left { get; }

        double? Width { get; }

        double? Height { get; }

        double? WidthPx { get; }

        double? HeightPx { get; }

        int BorderSize { get; }

        bool UseBorder { get; }

        DisplayType DisplayType { get; }

    }
}
