/*
 * Base for hosted services that run DoWork on a timer: StartAsync creates the timer from GetPeriod
 * and DueTime, StopAsync halts it, and Dispose releases it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace RALDATIA.Services.HostedServices
{
	public abstract class TimedHostedService : IHostedService, IDisposable
	{
		protected readonly ILogger Logger;
		private Timer _timer;

		protected TimedHostedService(ILogger<TimedHostedService> logger)
		{
			Logger = logger;
		}

		public Task StartAsync(CancellationToken cancellationToken)
		{
			return StartImplementation();
		}

		protected abstract void DoWork(object state);
		protected abstract TimeSpan GetPeriod();
		protected virtual TimeSpan DueTime => TimeSpan.Zero;

		protected virtual Task StartImplementation()
		{
			Logger.LogInformation("Hosted service is starting.");

			var period = GetPeriod();
			// A zero period creates no timer, so DoWork never runs; otherwise DoWork first runs
			// after DueTime, which is zero unless overridden, and then every period.
			if (period != TimeSpan.Zero)
				_timer = new Timer(DoWork, null, DueTime, period);

			return Task.CompletedTask;
		}


		public Task StopAsync(CancellationToken cancellationToken)
		{
			Logger.LogInformation("Hosted service is stopping.");
			_timer?.Change(Timeout.Infinite, 0);
			return Task.CompletedTask;
		}

		public void Dispose()
		{
			_timer?.Dispose();
		}
	}
}
