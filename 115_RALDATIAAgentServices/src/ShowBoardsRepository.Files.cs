using RALDATIA.Agent.Shared.Models;
using GalraNo.Common.Domain.Abstractions.Helpers;

namespace RALDATIA.Agent.Services;

public partial class ShowBoardsRepository
{
    /// <summary>
    /// Ids of the board's items whose content is a file (image, video, PowerPoint, file).
    /// </summary>
    private Guid[] GetFilesIds(ShowBoard showBoard)
    {
        return GetContentsIds(showBoard, ContentTypeHelper.FilesContentTypes);
    }
}
