/*
 * A stored show board: ShowBoardProperties plus its id, status, item array, an edit permission
 * flag and its last change time; it is sealed.
 */
using System;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Dto;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public sealed class ShowBoardDto : ShowBoardProperties
    {
        public Guid Id { get; set; }
        public ProjectStatus Status { get; set; }
        public ShowBoardItemDto[] Items { get; set; }
        public bool CanEdit { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}
