/*
 * Reports, as one value, which close action ended the inactivity window.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class ShowUserInactivityWindowResultDto
    {
        public CloseAction CloseAction { get; set; }
    }
}
