/*
 * Wraps an outgoing request body as one settable string.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class If6040SendRequestDto
    {
        public string Body { get; set; }
    }
}
