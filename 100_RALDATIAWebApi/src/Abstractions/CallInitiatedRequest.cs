/*
 * Request model carrying an optional call Guid, which may be null.
 */
namespace RALDATIA.WebApi.Abstractions
{
    public class CallInitiatedRequest
    {
        public Guid? CallId { get; set; }
    }
}
