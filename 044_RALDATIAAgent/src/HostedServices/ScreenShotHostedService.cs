using System;
using System.Threading.Tasks;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Services.HostedServices;
using Microsoft.Extensions.Logging;

namespace RALDATIA.Agent.HostedServices
{
    public class ScreenShotHostedService : TimedHostedService
    {
        private readonly IScreenShotService _screenShotService;
        private readonly TimeSpan _interval;
        protected override TimeSpan DueTime => TimeSpan.FromSeconds(new Random().Next(10, (int)_interval.TotalSeconds));

        public ScreenShotHostedService(ILogger<ScreenShotHostedService> logger, IDeviceInfoProvider deviceInfoProvider, IScreenShotService screenShotService) : base(logger)
        {
            _screenShotService = screenShotService;
            _interval = TimeSpan.FromSeconds(deviceInfoProvider.ScreenShotsInterval);
        }

        protected override Task StartImplementation()
        {
            DoWork(null);
            return base.StartImplementation();
        }

        protected override async void DoWork(object state)
        {
            await _screenShotService.TakeAndSendScreenShot(false);
        }

        protected override TimeSpan GetPeriod()
        {
            return _interval;
        }
    }
}
