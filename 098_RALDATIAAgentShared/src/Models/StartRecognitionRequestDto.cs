/*
 * Names the camera instance and the array of recognition modes to start.
 */
using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Shared.Models
{
    public class StartRecognitionRequestDto
    {
        public string CameraInstanceName { get; set; }
        public RecognitionMode[] Modes { get; set; }
    }
}
