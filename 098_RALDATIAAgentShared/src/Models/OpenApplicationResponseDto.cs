/*
 * Reports through one flag whether the application was started.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class OpenApplicationResponseDto
    {
        public bool Started { get; set; }
    }
}
