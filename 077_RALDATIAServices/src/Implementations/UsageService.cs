/*
 * Collects CPU, physical memory and current-process memory samples once a second on a background
 * loop. It reports averages and peaks over the last five minutes, plus disk totals for a
 * configurable set of roots. The constructor starts the loop, which appends timestamped samples
 * and prunes old ones under the same lock the getters take, so readers see consistent lists.
 * Shutdown cancels the token that the loop checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.GalraNoClient.Extensions;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using NLog;

namespace RALDATIA.Services.Implementations
{
	public class UsageService : IUsageService
	{
		private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
		private readonly UsageHelper _usageHelper = new UsageHelper();

		private readonly Lock _sync = new Lock();

		private readonly List<Tuple<DateTime, long>> _physicalMemPeekUsage = new List<Tuple<DateTime, long>>();
		private readonly List<Tuple<DateTime, long>> _playerMemPeekUsage = new List<Tuple<DateTime, long>>();
		private readonly List<Tuple<DateTime, float>> _cpuPeekUsage = new List<Tuple<DateTime, float>>();

		private readonly TimeSpan _metricInterval = new TimeSpan(0, 5, 0);

		/// <summary>
		/// Replaced as a whole by SetWatchedRoots; an empty set makes both disk sums zero.
		/// </summary>
		private HashSet<string> _watchedRoots = new();

		public UsageService()
		{
			Task.Run(PeakValuesWatcherLoop);
		}

		public void SetWatchedRoots(HashSet<string> roots)
		{
			// Copies the caller's set, so later changes to it do not alter which drives are
			// summed.
			_watchedRoots = new HashSet<string>(roots);
		}

		private long GetDiskSize(string driveLetter) => new DriveInfo(driveLetter).TotalSize;

		private long GetDiskSpaceOccupied(string driveLetter)
		{
			var drive = new DriveInfo(driveLetter);
			return drive.TotalSize - drive.TotalFreeSpace;
		}

		// Reports the sum of the monitored disk(s)
		public long GetDisksSize() => _watchedRoots.Select(GetDiskSize).Sum();

		public long GetDisksSpaceOccupied() => _watchedRoots.Select(GetDiskSpaceOccupied).Sum();

		/// <summary>
		/// The float average is cast to byte, which truncates: samples of 20, 30 and 45 average
		/// 31.67 and report 31.
		/// </summary>
		public byte? GetCpuUsage()
		{
			using (_sync.EnterScope())
				return (byte?) _cpuPeekUsage.Where(i => DateTime.UtcNow - i.Item1 < _metricInterval)
					.AggregateIfNotEmpty(x => x.Average(i => i.Item2));
		}

		public byte? GetCpuPeak()
		{
			using (_sync.EnterScope())
				return (byte?) _cpuPeekUsage.Where(i => DateTime.UtcNow - i.Item1 < _metricInterval)
					.AggregateIfNotEmpty(x => x.Max(i => i.Item2));
		}

		public long? GetPlayerMemoryUsage()
		{
			using (_sync.EnterScope())
				return _playerMemPeekUsage.Where(i => DateTime.UtcNow - i.Item1 < _metricInterval)
					.AggregateIfNotEmpty(x => (long) x.Average(i => i.Item2));
		}

		public long? GetPlayerMemoryPeak()
		{
			using (_sync.EnterScope())
				return _playerMemPeekUsage.Where(i => DateTime.UtcNow - i.Item1 < _metricInterval)
					.AggregateIfNotEmpty(x => x.Max(i => i.Item2));
		}

		/// <summary>
		/// Only samples younger than the five-minute window count; the average is cast to long,
		/// which drops any fraction.
		/// </summary>
		public long? GetPhysicalMemoryUsage()
		{
			using (_sync.EnterScope())
				return _physicalMemPeekUsage.Where(i => DateTime.UtcNow - i.Item1 < _metricInterval)
					.AggregateIfNotEmpty(x => (long) x.Average(i => i.Item2));
		}

		public long? GetPhysicalMemoryPeak()
		{
			using (_sync.EnterScope())
				return _physicalMemPeekUsage.Where(i => DateTime.UtcNow - i.Item1 < _metricInterval)
					.AggregateIfNotEmpty(x => x.Max(i => i.Item2));
		}

		public long GetPhysicalMemorySize()
		{
			return _usageHelper.GetPhysicalMemorySize();
		}


		private async Task PeakValuesWatcherLoop()
		{
			// Each pass samples under the lock and then waits one second outside it, so getters
			// are blocked only during sampling. The delay is not cancellable, so after Shutdown
			// the loop exits within about a second.
			while (!_cancellationTokenSource.IsCancellationRequested)
			{
				using (_sync.EnterScope())
				{
					var curCpuUsage = _usageHelper.GetCpuUsage();
					var curCommitMemUsage = _usageHelper.GetUsedPhysicalMemorySize();
					var curPlayerMemUsage = _usageHelper.GetCurrentProcessMemoryUsage();

					// CPU and process memory are recorded only when the helper returns a value,
					// while used physical memory is recorded on every pass.
					if (curCpuUsage != null) _cpuPeekUsage.Add(new Tuple<DateTime, float>(DateTime.UtcNow, curCpuUsage.Value));
					_physicalMemPeekUsage.Add(new Tuple<DateTime, long>(DateTime.UtcNow, curCommitMemUsage));
					if (curPlayerMemUsage != null)
						_playerMemPeekUsage.Add(new Tuple<DateTime, long>(DateTime.UtcNow, curPlayerMemUsage.Value));

					// Pruning keeps each list to about five minutes of one-second samples, roughly
					// 300 entries.
					_cpuPeekUsage.RemoveAll(p => DateTime.UtcNow - p.Item1 > _metricInterval);
					_physicalMemPeekUsage.RemoveAll(p => DateTime.UtcNow - p.Item1 > _metricInterval);
					_playerMemPeekUsage.RemoveAll(p => DateTime.UtcNow - p.Item1 > _metricInterval);
				}

				await Task.Delay(1000);
			}
		}

		public TimeSpan GetSystemUpTime()
		{
			return _usageHelper.GetSystemUpTime();
		}


		public void Shutdown()
		{
			_cancellationTokenSource.Cancel();
			_cancellationTokenSource.Dispose();
		}
	}

}
