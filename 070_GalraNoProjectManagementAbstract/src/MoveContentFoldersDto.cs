/*
 * Extends IdsDto with the id of the parent folder to move to.
 */
using System;
using GalraNo.Common.Models.Dto;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class MoveContentFoldersDto : IdsDto
    {
        public Guid ParentId { get; set; }
    }
}
