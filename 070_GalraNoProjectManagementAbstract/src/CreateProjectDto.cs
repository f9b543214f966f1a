/*
 * Carries the fields for a new project: name, description, version, width and height, a language
 * list with a default, and an optional folder id.
 */
using System;
using GalraNo.Common.Models.Dto;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class CreateProjectDto
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string DefaultLanguage { get; set; }
        public string[] Languages { get; set; }
        public Guid? ContentFolderId { get; set; }
    }
}
