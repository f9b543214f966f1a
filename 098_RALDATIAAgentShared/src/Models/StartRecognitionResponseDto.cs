/*
 * Returns a camera label as a single settable string.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class StartRecognitionResponseDto
    {
        public string CameraLabel { get; set; }
    }
}
