/*
 * Sends a periodic heartbeat with CPU, memory and disk figures read from the usage service. The
 * timer base class runs it first after ten seconds and then every five minutes.
 */
using System;
using RALDATIA.Agent.Shared.Interfaces;
using Microsoft.Extensions.Logging;

namespace RALDATIA.Services.HostedServices
{
	public class HeartBeatHostedService : TimedHostedService
	{
		private readonly IHeartBeatService _hearBeatService;
		private readonly IUsageService _usageService;

		protected override TimeSpan DueTime => TimeSpan.FromSeconds(10);

		public HeartBeatHostedService(ILogger<HeartBeatHostedService> logger,
			IHeartBeatService hearBeatService, IUsageService usageService) : base(logger)
		{
			_usageService = usageService;
			_hearBeatService = hearBeatService;
		}

		protected override void DoWork(object state)
		{
			var physMemUsage = _usageService.GetPhysicalMemoryUsage();
			var physMemPeak = _usageService.GetPhysicalMemoryPeak();
			var playerMemUsage = _usageService.GetPlayerMemoryUsage();
			var playerMemPeak = _usageService.GetPlayerMemoryPeak();
			var cpuUsage = _usageService.GetCpuUsage();
			var cpuPeak = _usageService.GetCpuPeak();
			var physMemSize = _usageService.GetPhysicalMemorySize();
			var diskSpaceUsage = _usageService.GetDisksSpaceOccupied();
			var diskSize = _usageService.GetDisksSize();
			// The first and last arguments are null. The CPU and memory figures are averages and
			// peaks over the usage service's five-minute sample window, which matches this
			// five-minute period.
			_hearBeatService.SendHeartBeat(null, physMemUsage, physMemPeak, playerMemUsage, playerMemPeak,
				physMemSize, cpuUsage, cpuPeak, diskSpaceUsage, diskSize, null);
		}

		protected override TimeSpan GetPeriod()
		{
			return TimeSpan.FromMinutes(5);
		}

	}
}
