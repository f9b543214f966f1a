/*
 * Carries only the new name for a folder rename.
 */
namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class RenameContentFolderDto
    {
        public string Name { get; set; }
    }
}
