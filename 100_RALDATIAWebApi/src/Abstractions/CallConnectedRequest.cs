/*
 * Request model with two optional strings: an external call id and an answering id.
 */
namespace RALDATIA.WebApi.Abstractions
{
    public class CallConnectedRequest
    {
        public string? ExternalCallId { get; set; }

        public string? AnsweredById { get; set; }
    }
}
