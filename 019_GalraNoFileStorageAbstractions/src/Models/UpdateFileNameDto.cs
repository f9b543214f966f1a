/*
 * Carries only the new name for renaming a file.
 */
namespace GalraNo.FileStorage.Abstractions.Models
{
    public class UpdateFileNameDto
    {
        public string Name { get; set; }
    }
}
