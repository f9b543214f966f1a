using System;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models.CallLogs
{
    /// <summary>
    /// Status update for an existing call log item, sent with the item id to UpdateCallLogItem.
    /// </summary>
    public sealed class CallUpdateStatusDto
    {
        /// <summary>
        /// Status of the call
        /// </summary>
        public CallStatus Status { get; set; }
        /// <summary>
        /// Id of the call as it is in other system 
        /// </summary>
        public string ExternalCallId { get; set; }
        /// <summary>
        /// Code of the call status for e.g.
        /// - in case of canceled call -401 mean that user rejected call
        /// - in case of missing call -404 mean that there is no answer
        /// </summary>
        public int? CallEndReasonCode { get; set; }
        /// <summary>
        /// Message of call status if any
        /// </summary>
        public string CallEndReasonMessage { get; set; }
        /// <summary>
        /// Call callerName
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// External call Id - e.g. id of the MS teams call. Used for Recording Service when it tries to get a recording, to corellate call in TM with call in Other system)
        /// </summary>
        public Guid? CallId { get; set; }
    }
}
