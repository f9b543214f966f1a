/*
 * Board layout data; ShowBoardSlicer sizes the board from AspectRatio and Orientation unless
 * FitScreen makes it fill the window.
 */
using System.Collections.Generic;

namespace GalraNo.ProjectManagement.Domain.Shared.Interfaces
{
    public interface IShowBoard
    {
        AspectRatio AspectRatio { get; }

        Orientation Orientation { get; }

        string BackgroundColor { get; }

        IEnumerable<IShowBoardItem> ShowBoardItems { get; }

        bool FitScreen { get; }

    }
}
