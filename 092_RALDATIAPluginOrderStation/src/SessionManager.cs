/*
 * Posts localized start and stop messages for a kiosk session to a Teams channel. Start creates a
 * post naming the contact and keeps the returned message ID. Stop sends the stop message using
 * that ID and then clears it, so Stop succeeds only after a successful Start. Both build a client
 * through the factory on each call and report failures as false instead of throwing.
 */
using RALDATIA.Common.Extensions;
using RALDATIA.Plugin.OrderStation.Interfaces;
using System;
using System.Threading.Tasks;

namespace RALDATIA.Plugin.OrderStation
{
    public class SessionManager : ISessionManager
    {
        private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly TeamsClientFactory _teamsClientFactory;

        /// <summary>
        /// Set by a successful Start and cleared by a successful Stop; a failed Stop keeps it, so
        /// the stop can be retried.
        /// </summary>
        public string SessionMessageId { get; private set; }

        public SessionManager(TeamsClientFactory teamsClientFactory)
        {
            _teamsClientFactory = teamsClientFactory;
        }

        /// <summary>
        /// Starts kiosk session.
        /// </summary>
        /// <param name="contactName">Name of the contact.</param>
        /// <returns><c>true</c> if action was successful; otherwise <c>false</c>.</returns>
        public async Task<bool> Start(string contactName)
        {
            var language = _teamsClientFactory.GetCulture();
            // The message text is built outside the try block, so an exception while building it
            // is not turned into false.
            var messageBody = Localization.ResourceManager.GetString("StartSession", language)
                .FormatWith(contactName);

            try
            {
                var (client, teamId, channelId) = await _teamsClientFactory.Create();

                // A null client is reported as failure without throwing.
                if (client == null)
                {
                    _logger.Error($"Teams is not configured.");
                    return false;
                }

                // A later Start overwrites the previous ID, so Stop then refers only to the newest
                // post.
                SessionMessageId = await client.CreatePost(teamId, channelId, messageBody);
                _logger.Info($"Session started.");
                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Error start session. Message: {e.Message}");
                return false;
            }
        }

        /// <summary>
        /// Stops kiosk session.
        /// </summary>
        /// <returns><c>true</c> if action was successful; otherwise <c>false</c>.</returns>
        public async Task<bool> Stop()
        {
            // Without a stored ID there is no post to refer to, so this case is logged only at
            // trace level and returns false.
            if (string.IsNullOrEmpty(SessionMessageId))
            {
                _logger.Trace($"Error stop session. Session is not started.");
                return false;
            }

            var language = _teamsClientFactory.GetCulture();
            var messageBody = Localization.ResourceManager.GetString("StopSession", language);

            try
            {
                var (client, teamId, channelId) = await _teamsClientFactory.Create();

                if (client == null)
                {
                    _logger.Error($"Teams is not configured.");
                    return false;
                }

                await client.SendMessage(teamId, channelId, SessionMessageId, messageBody);
                _logger.Info($"Session stopped.");
                // Cleared only after the message was sent, so a failure leaves the session open
                // for another Stop.
                SessionMessageId = null;
                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Error stop session. Message: {e.Message}");
                return false;
            }
        }
    }
}
