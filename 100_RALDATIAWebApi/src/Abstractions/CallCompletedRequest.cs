/*
 * Request model carrying an optional display name, which may be null.
 */
namespace RALDATIA.WebApi.Abstractions
{
    public class CallCompletedRequest
    {
        public string? DisplayName { get; set; }
    }
}
