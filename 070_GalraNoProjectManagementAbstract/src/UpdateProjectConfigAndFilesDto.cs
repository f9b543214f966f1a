/*
 * Carries a project's config string, its structure version, and the file, folder, way finding,
 * credential, reception and project ids it references.
 */
using System;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class UpdateProjectConfigAndFilesDto
    {
        public int ConfigStructureVersion { get; set; }
        public string Config { get; set; }
        public Guid[] FilesIds { get; set; }
        public Guid[] FoldersIds { get; set; }
        public Guid[] WayFindingsIds { get; set; }
        /// <summary>
        /// Named CredentialIds here but CredentialsIds in ProjectDto.
        /// </summary>
        public Guid[] CredentialIds { get; set; }
        public Guid[] ReceptionsIds { get; set; }
        public Guid[] ProjectsIds { get; set; }
    }
}
