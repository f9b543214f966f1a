/*
 * Wraps a returned response body as one settable string.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class If6040SendResponseDto
    {
        public string Body { get; set; }
    }
}
