/*
 * Holds the editable fields of a content folder: its parent folder id, its name and a content
 * type.
 */
using System;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Dto;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ContentFolderProperties
    {
        public Guid ParentId { get; set; }
        public string Name { get; set; }
        public ContentType ContentType { get; set; }
    }
}
