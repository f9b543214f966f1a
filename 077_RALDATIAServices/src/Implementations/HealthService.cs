/*
 * Tracks the health of local services and of platform API calls, and publishes a
 * HealthChangedMessage whenever it records a change. Each local service reports a state and an
 * optional message, and the agent state is the worst of those states. Platform calls go through
 * CallPlatformApi, which stores an error per action on failure and clears it on success.
 * PlatformState combines the stored errors with whether the most recent call succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Messages;
using Flurl.Http;
using NLog;
using PubSub;

namespace RALDATIA.Services.Implementations
{
    public class HealthService : IHealthService
    {
        private readonly IPublisher _publisher;

        /// <summary>
        /// Messages are stored apart from states, so a service can be in Error with no text shown;
        /// with no messages at all this reads "Ok".
        /// </summary>
        public string AgentStateMessage => _localServicesHealthMessages.Any() ? string.Join(Environment.NewLine, _localServicesHealthMessages.Values) : "Ok";

        private readonly Dictionary<LocalService, HealthState> _localServicesHealthStates = new Dictionary<LocalService, HealthState>();
        private readonly Dictionary<LocalService, string> _localServicesHealthMessages = new Dictionary<LocalService, string>();

        /// <summary>
        /// Keyed by action name, plus one fixed key for the not-activated report.
        /// </summary>
        private readonly Dictionary<string, string> _platformErrors = new Dictionary<string, string>();
        private bool _lastPlatformCallOk = true;

        private const string DeviceNotActivatedErrorKey = "DeviceActivation";

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public HealthService(IPublisher publisher)
        {
            _publisher = publisher;
        }

        public HealthState AgentState
        {
            get
            {
                // Error outranks Warning, and no reported services means Ok.
                if (_localServicesHealthStates.Values.Any(v => v == HealthState.Error)) return HealthState.Error;
                if (_localServicesHealthStates.Values.Any(v => v == HealthState.Warning)) return HealthState.Warning;

                return HealthState.Ok;
            }
        }

        public string PlatformStateMessage => _platformErrors.Any() ? string.Join(Environment.NewLine, _platformErrors.Values) : "Ok";

        public HealthState PlatformState
        {
            get
            {
                if (!_platformErrors.Any()) return HealthState.Ok;
                // Example: action A failed and a later action B succeeded. A's error is still
                // stored, but the last call was fine, so the result is Warning.
                if (_lastPlatformCallOk) return HealthState.Warning;

                return HealthState.Error;
            }
        }

        /// <summary>
        /// A null or empty message removes the service's text but keeps its state.
        /// </summary>
        public void SetLocalServiceState(LocalService localService, HealthState healthState, string message)
        {
            _localServicesHealthStates[localService] = healthState;
            if (string.IsNullOrEmpty(message))
            {
                _localServicesHealthMessages.Remove(localService);
            }
            else
            {
                _localServicesHealthMessages[localService] = message;
            }

            PublishHealthChangedMessage();
        }
        
        /// <summary>
        /// Marks the last call as failed, so PlatformState becomes Error until a later platform
        /// call succeeds.
        /// </summary>
        public void ReportDeviceNotActivated()
        {
            _platformErrors[DeviceNotActivatedErrorKey] =
                "Platform reports device as NotActivated/Not found. DeviceId kept; retrying.";
            _lastPlatformCallOk = false;
            PublishHealthChangedMessage();
        }

        /// <summary>
        /// Adapts calls that return no value to the generic overload; the empty string it returns
        /// is discarded.
        /// </summary>
        public async Task CallPlatformApi(Func<Task> func, string action, bool rethrowException = false)
        {
            await CallPlatformApi(async () =>
            {
                await func.Invoke();
                return string.Empty;
            }, action, string.Empty, rethrowException);
        }

        public async Task<T> CallPlatformApi<T>(Func<Task<T>> func, string action, T errorValue = default, bool rethrowException = false)
        {
            try
            {
                var res = await func.Invoke();
                
                // Any successful call clears the not-activated error, not only this action's own
                // error. A success may publish twice: once for cleared errors and once for the
                // change back to a good last call.
                var deviceNotActivatedCleared = _platformErrors.Remove(DeviceNotActivatedErrorKey);
                if (_platformErrors.Remove(action) | deviceNotActivatedCleared)
                {
                    PublishHealthChangedMessage();
                }
                if (!_lastPlatformCallOk)
                {
                    _lastPlatformCallOk = true;
                    PublishHealthChangedMessage();
                }
                
                return res;
            }
            catch (Exception e)
            {
                var message = $"Error call Platform API. Action: {action}. Message: {e.Message}.";
                // The stored message leaves out the response body; only the log entry gets up to
                // 2000 characters of it.
                _platformErrors[action] = message;
                
                if (e is FlurlHttpException fEx)
                {
                    var body = await fEx.GetResponseStringAsync();
                    if (!string.IsNullOrEmpty(body))
                    {
                        message += $" Body: {body.Substring(0, Math.Min(body.Length, 2000))}";
                    }
                }
                
                _logger.Error(e, message);
                
                _lastPlatformCallOk = false;
                PublishHealthChangedMessage();
                // The bare throw keeps the original stack trace; without rethrow the caller gets
                // errorValue.
                if (rethrowException)
                {
                    throw;
                }
            }

            return errorValue;
        }

        private void PublishHealthChangedMessage()
        {
            _publisher.Publish(new HealthChangedMessage());
        }
    }
}
