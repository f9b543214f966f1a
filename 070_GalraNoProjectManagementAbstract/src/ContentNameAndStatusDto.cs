/*
 * Pairs a content item's id with its name and a ProjectStatus; ProjectsClientExtensions matches
 * these by Id to set titles.
 */
using System;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ContentNameAndStatusDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public ProjectStatus Status { get; set; }
    }
}
