using System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using System.Threading;
using GalraNo.UserManagement.Models.CallLogs;
using GalraNo.Common.Models;
using RALDATIA.WebApi.Abstractions;
using RALDATIA.WebApi.Application.CallLogs;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/call-logs")]
    [ApiController]
    public class CallLogsController : ControllerBase
    {
        private readonly CallLogsManager _callLogsManager;

        public CallLogsController(CallLogsManager callLogsManager)
        {
            _callLogsManager = callLogsManager;
        }

        [HttpPost]
        public async Task<ActionResult<Guid>> Create(CreateCallLogRequest request, CancellationToken cancellationToken)
        {
            var result = await _callLogsManager.CreateCallLog(request, cancellationToken);
            return Created(string.Empty, result);
        }

        [HttpPut("{id}/initiated")]
        public async Task Initiated(Guid id, CallInitiatedRequest request, CancellationToken cancellationToken)
        {
            await _callLogsManager.CallInitiated(id, request.CallId, cancellationToken);
        }

        [HttpPut("{id}/ringing")]
        public async Task Ringing(Guid id, CancellationToken cancellationToken)
        {
            await _callLogsManager.CallRinging(id, cancellationToken);
        }

        [HttpPut("{id}/connected")]
        public async Task Connected(Guid id, CallConnectedRequest request, CancellationToken cancellationToken)
        {
            await _callLogsManager.CallConnected(id, request.ExternalCallId, cancellationToken);
        }

        [HttpPut("{id}/completed")]
        public async Task Completed(Guid id, CallCompletedRequest request, CancellationToken cancellationToken)
        {
            await _callLogsManager.CallCompleted(
                id, 
                request.DisplayName, 
                cancellationToken);
        }

        [HttpPut("{id}/missed")]
        public async Task Missed(Guid id, CancellationToken cancellationToken)
        {
            await _callLogsManager.CallMissed(id, cancellationToken);
        }

        [HttpPut("{id}/cancelled")]
        public async Task Cancelled(Guid id, CallCancelledRequest request, CancellationToken cancellationToken)
        {
            await _callLogsManager.CallCancelled(
                id, 
                request.Status, 
                cancellationToken);
        }

        [HttpPut("{id}/failed")]
        public async Task Failed(Guid id, CallFailedRequest request, CancellationToken cancellationToken)
        {
            await _callLogsManager.CallFailed(
                id, 
                request.CallEndReasonCode, 
                request.Message, 
                cancellationToken);
        }

        [HttpPut("{id}/rating")]
        public async Task Rating(Guid id, CallLogItemUpdateRatingDto request, CancellationToken cancellationToken)
        {
            await _callLogsManager.UpdateRating(
                id, 
                request.Rating, 
                cancellationToken);
        }
    }
}
