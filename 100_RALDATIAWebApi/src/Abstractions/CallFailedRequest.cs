/*
 * Request model for a failed call: optional numeric end-reason code and optional message.
 */
namespace RALDATIA.WebApi.Abstractions
{
    public class CallFailedRequest
    {
        public int? CallEndReasonCode { get; set; }

        public string? Message { get; set; }
    }
}
