using System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using System.Threading;
using GalraNo.UserManagement.Models.CallLogs;
using GalraNo.Common.Models;
using RALDATIA.Agent.Shared.Exceptions;
using RALDATIA.Common;
using RALDATIA.WebApi.Abstractions;
using RALDATIA.WebApi.Application.CallLogs;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/call-logs")]
    [ApiController]
    public class CallLogsController : ControllerBase
    {
        private readonly Lazy<CallLogsManager> _callLogsManager;
        private readonly IAppSettingsProvider _appSettingsProvider;

        public CallLogsController(Lazy<CallLogsManager> callLogsManager, IAppSettingsProvider appSettingsProvider)
        {
            _callLogsManager = callLogsManager;
            _appSettingsProvider = appSettingsProvider;
        }

        /// <summary>
        /// Call logs are kept on the platform, whose call-logs client Bootstrapper registers in online mode only:
        /// offline every route answers 503 (InvalidConfigurationException), as the platform proxy does offline.
        /// </summary>
        private CallLogsManager CallLogsManager
        {
            get
            {
                InvalidConfigurationException.ThrowIfTrue(!Startup.GetIsApplicationOnlineMode(_appSettingsProvider),
                    "Call logs are kept on the platform; the agent is in offline mode.");
                return _callLogsManager.Value;
            }
        }

        [HttpPost]
        public async Task<ActionResult<Guid>> Create(CreateCallLogRequest request, CancellationToken cancellationToken)
        {
            var result = await CallLogsManager.CreateCallLog(request, cancellationToken);
            return Created(string.Empty, result);
        }

        [HttpPut("{id}/initiated")]
        public async Task Initiated(Guid id, CallInitiatedRequest request, CancellationToken cancellationToken)
        {
            await CallLogsManager.CallInitiated(id, request.CallId, cancellationToken);
        }

        [HttpPut("{id}/ringing")]
        public async Task Ringing(Guid id, CancellationToken cancellationToken)
        {
            await CallLogsManager.CallRinging(id, cancellationToken);
        }

        [HttpPut("{id}/connected")]
        public async Task Connected(Guid id, CallConnectedRequest request, CancellationToken cancellationToken)
        {
            await CallLogsManager.CallConnected(id, request.ExternalCallId, cancellationToken);
        }

        [HttpPut("{id}/completed")]
        public async Task Completed(Guid id, CallCompletedRequest request, CancellationToken cancellationToken)
        {
            await CallLogsManager.CallCompleted(
                id, 
                request.DisplayName, 
                cancellationToken);
        }

        [HttpPut("{id}/missed")]
        public async Task Missed(Guid id, CancellationToken cancellationToken)
        {
            await CallLogsManager.CallMissed(id, cancellationToken);
        }

        [HttpPut("{id}/cancelled")]
        public async Task Cancelled(Guid id, CallCancelledRequest request, CancellationToken cancellationToken)
        {
            await CallLogsManager.CallCancelled(
                id, 
                request.Status, 
                cancellationToken);
        }

        [HttpPut("{id}/failed")]
        public async Task Failed(Guid id, CallFailedRequest request, CancellationToken cancellationToken)
        {
            await CallLogsManager.CallFailed(
                id, 
                request.CallEndReasonCode, 
                request.Message, 
                cancellationToken);
        }

        [HttpPut("{id}/rating")]
        public async Task Rating(Guid id, CallLogItemUpdateRatingDto request, CancellationToken cancellationToken)
        {
            await CallLogsManager.UpdateRating(
                id, 
                request.Rating, 
                cancellationToken);
        }
    }
}
