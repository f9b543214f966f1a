/*
 * Describes a content folder as a node in a folder tree, adding identity, audit dates, link and
 * share flags and a folder kind to the inherited parent, name and content type.
 */
using System;
using System.Text.Json.Serialization;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Dto;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ContentFolderDto : ContentFolderProperties, IHierarchyItem<ContentFolderDto>, IModelWithId
    {
        public Guid Id { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        /// <summary>
        /// Serialized to JSON under the key "folders", not "Children".
        /// </summary>
        [JsonPropertyName("folders")]
        public ContentFolderDto[] Children { get; set;  }
        public bool IsLink { get; set; }
        public bool IsShared { get; set; }

        public FolderType FolderType { get; set; } = FolderType.User;
    }
}
