/*
 * Puts a device content refresh on the background task queue at a regular period, rather than
 * running it in the timer callback. The period comes from ContentDelivery.IntervalSec, with a
 * default of 3600 seconds and a floor of 30 seconds. The first run is delayed by a random time
 * between one and two periods.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Services.HostedServices;
using Microsoft.Extensions.Logging;

namespace RALDATIA.Agent.HostedServices
{
    public class ContentDeliveryHostedService : TimedHostedService
    {
        private readonly IBackgroundTaskQueue _backgroundTaskQueue;
        private readonly IDeviceInfoManager _deviceInfoManager;
        private readonly TimeSpan _minInterval = TimeSpan.FromSeconds(30);
        private readonly TimeSpan _interval;

        /// <summary>
        /// Random.Next excludes its upper bound, so with the default 3600 s the first delay is 3600
        /// to 7199 s. A new Random is created each time this is read.
        /// </summary>
        protected override TimeSpan DueTime => TimeSpan.FromSeconds(new Random().Next((int)_interval.TotalSeconds, (int)_interval.TotalSeconds * 2));

        public ContentDeliveryHostedService(ILogger<ContentDeliveryHostedService> logger, IBackgroundTaskQueue backgroundTaskQueue, IAppSettingsProvider appSettingsProvider, IDeviceInfoManager deviceInfoManager
            ) : base(logger)
        {
            _backgroundTaskQueue = backgroundTaskQueue;
            _deviceInfoManager = deviceInfoManager;

            _interval = TimeSpan.FromSeconds(appSettingsProvider.GetValueOrDefault<int>("ContentDelivery.IntervalSec", 3600));
            if (_interval == TimeSpan.FromSeconds(600)) _interval = TimeSpan.FromSeconds(3600); // previously default value was ContentDelivery.IntervalSec=600, so for already installed players ignore this value
            // This check runs after the 600 remap. A setting of 10 becomes 30 seconds, and zero or
            // negative values also end at 30.
            if (_interval < _minInterval)
                _interval = _minInterval;
        }

        protected override void DoWork(object state)
        {
            // The timer callback only enqueues the work. The token given to Task.Run only stops
            // the task if it is cancelled before the task starts.
            _backgroundTaskQueue.QueueBackgroundWorkItem((cancellationToken) => Task.Run(DoWork, cancellationToken));
        }

        protected override TimeSpan GetPeriod()
        {
            return _interval;
        }

        private async Task DoWork()
        {
            await _deviceInfoManager.UpdateDeviceContent();
        }
    }
}
