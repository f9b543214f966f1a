/*
 * A project's width and height, nested inside ProjectDto.Resolution.
 */
namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ProjectResolutionDto
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
