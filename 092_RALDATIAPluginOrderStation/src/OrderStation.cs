/*
 * Runs as the plugin named pickUp. Run schedules a Quartz end-of-day job when a device cron
 * variable is set, then subscribes to barcode scan messages. ProcessCommand builds a bot command
 * from the container, runs it and posts its reply to the Teams channel under the command's context
 * id. Scanned barcodes go to the same channel as replies to the current session message, and only
 * while a session message id exists. Both paths set the thread culture from the Teams language
 * before building a reply.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Plugin.OrderStation.Interfaces;
using Quartz;
using IScheduler = Quartz.IScheduler;
using System;
using System.Threading;
using System.Threading.Tasks;
using PubSub;
using RALDATIA.Messages;
using Unity;
using NLog;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.TeamsClient;
using RALDATIA.Plugin.OrderStation.BotCommands;
using RALDATIA.Plugin.OrderStation.Jobs;
using GalraNo.Common.Helpers;

namespace RALDATIA.Plugin.OrderStation
{
    public class OrderStation : IPlugin
    {
        private readonly TeamsClientFactory _teamsClientFactory;
        private readonly IScheduler _scheduler;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly IUnityContainer _container;
        private readonly ISubscriber _subscriber;
        private readonly ISessionManager _sessionManager;

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        public string Name => "pickUp";

        public OrderStation(TeamsClientFactory teamsClientFactory, IScheduler scheduler, IDeviceInfoProvider deviceInfoProvider, IUnityContainer container, ISessionManager sessionManager, ISubscriber subscriber)
        {
            _teamsClientFactory = teamsClientFactory;
            _scheduler = scheduler;
            _deviceInfoProvider = deviceInfoProvider;
            _container = container;
            _sessionManager = sessionManager;
            _subscriber = subscriber;
        }

        /// <summary>
        /// async void means callers cannot await this method or see its errors, so everything is
        /// caught and logged here. If scheduling throws, the barcode subscription below is skipped
        /// as well.
        /// </summary>
        public async void Run()
        {
            try
            {
                var cron = _deviceInfoProvider.GetDeviceVariableValue("order_station_end_of_day_cron", "en");
                // A missing or empty cron variable turns off the end-of-day job. An expression
                // Quartz cannot use throws and ends up in the catch.
                if (!string.IsNullOrEmpty(cron))
                {
                    var job = JobBuilder.Create<EndOfDayJob>().Build();
                    var trigger = TriggerBuilder.Create().StartNow().WithCronSchedule(cron).Build();
                    await _scheduler.ScheduleJob(job, trigger);
                }

                _subscriber.Subscribe<BarcodeScannedMessage>(this, OnBarcodeScannedMessage);
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Error {nameof(Run)}. Message: {e.Message}");
            }
        }

        public void Stop()
        {
        }

        public async Task ProcessCommand(string command, string data)
        {
            var language = _teamsClientFactory.GetLanguage();
            // Set before the command is created so that any localized reply text follows the Teams
            // language.
            CultureHelper.SetThreadCultureFromLanguage(language);
            
            var (client, teamsChannelId, teamsServiceUrl) = await _teamsClientFactory.Create();
            // This uses Create rather than CreateSafe and has no try/catch, so an exception from
            // here onward reaches the caller.
            if (client == null)
            {
                _logger.Error("Cannot get Teams configuration");
                return;
            }

            var botCommand = BotCommandFactory.Create(_container, command, data);
            // Commands run with no cancellation, and the reply is threaded under the command's own
            // ContextId.
            var teamsMessage = await botCommand.Run(CancellationToken.None);
            await client.SendMessage(teamsChannelId, teamsServiceUrl, botCommand.ContextId, teamsMessage);
            _logger.Info($"Teams response sent. Message: {teamsMessage}");
        }

        private async void OnBarcodeScannedMessage(BarcodeScannedMessage obj)
        {
            try
            {
                // Scans with an empty code are dropped without logging.
                if (string.IsNullOrEmpty(obj.Code))
                {
                    return;
                }

                // The session message id is the thread each barcode is posted under, so nothing is
                // sent until a session has started.
                if (string.IsNullOrEmpty(_sessionManager.SessionMessageId))
                {
                    _logger.Trace("Barcode scanned message was not sent. Session is not started.");
                    return;
                }
                
                var language = _teamsClientFactory.GetLanguage();
                CultureHelper.SetThreadCultureFromLanguage(language);
            
                var (client, teamsChannelId, teamsServiceUrl) = await _teamsClientFactory.CreateSafe();
                if (client == null)
                {
                    _logger.Error("Cannot get Teams configuration");
                    return;
                }

                // The raw barcode text is sent unchanged as the whole message.
                var teamsMessage = obj.Code;
                await client.SendMessage(teamsChannelId, teamsServiceUrl, _sessionManager.SessionMessageId, teamsMessage);
                _logger.Info($"Teams message sent. Message: {teamsMessage}");
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Error process BarcodeScanned message. Message: {e.Message}");
            }
        }
    }
}
