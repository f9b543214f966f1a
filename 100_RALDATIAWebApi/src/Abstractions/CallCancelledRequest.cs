/*
 * Request model holding one call status from the shared enum.
 */
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace RALDATIA.WebApi.Abstractions
{
    public class CallCancelledRequest
    {
        public CallStatus Status { get; set; }
    }
}
