/*
 * Position and size as doubles: top and left offsets, then width and height.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class MoveBrowserDto
    {
        public double Top { get; set; }
        public double Left { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }
}
