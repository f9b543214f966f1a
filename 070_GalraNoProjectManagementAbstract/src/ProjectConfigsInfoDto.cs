/*
 * For one project, gives the version and file id of its config and of its published config; all
 * four values are nullable.
 */
using System;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ProjectConfigsInfoDto
    {
        public Guid ProjectId { get; set; }

        public int? Version { get; set; }

        public Guid? FileId { get; set; }

        public int? PublishedVersion { get; set; }

        public Guid? PublishedFileId { get; set; }
    }
}
