/*
 * Records a project publication: publish date, config id, preview file id, and id arrays; unlike
 * ProjectDto, it has no receptions array.
 */
using System;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class PublishedProjectDto
    {
        public Guid Id { get; set; }
        public Guid ConfigId { get; set; }
        public DateTime PublishedDate { get; set; }
        public Guid[] Files { get; set; }
        public Guid[] FoldersIds { get; set; }
        public Guid[] WayFindingsIds { get; set; }
        public Guid[] CredentialsIds { get; set; }
        public Guid[] ProjectsIds { get; set; }
        public Guid? PreviewFileId { get; set; }
    }
}
