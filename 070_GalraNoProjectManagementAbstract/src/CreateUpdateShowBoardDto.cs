/*
 * Show board properties together with the board's array of placed items.
 */
using GalraNo.Common.Models.Dto;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class CreateUpdateShowBoardDto : ShowBoardProperties
    {
        public ShowBoardItemDto[] Items { get; set; }
    }
}
