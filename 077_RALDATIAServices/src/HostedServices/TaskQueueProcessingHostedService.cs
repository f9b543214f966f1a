/*
 * Hosted loop that takes queued work items one at a time and awaits each one before dequeuing the
 * next.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace RALDATIA.Services.HostedServices
{
	public class TaskQueueProcessingHostedService : BackgroundService
	{
		private readonly IBackgroundTaskQueue _taskQueue;
		private readonly ILogger _logger;

		public TaskQueueProcessingHostedService(
			IBackgroundTaskQueue taskQueue,
			ILoggerFactory loggerFactory)
		{
			_taskQueue = taskQueue;
			_logger = loggerFactory.CreateLogger<TaskQueueProcessingHostedService>();
		}

		protected override async Task ExecuteAsync(CancellationToken stoppingToken)
		{
			while (!stoppingToken.IsCancellationRequested)
			{
				var workItem = await _taskQueue.DequeueAsync(stoppingToken);

				try
				{
					await workItem(stoppingToken);
				}
				catch (Exception ex)
				{
					// A failing item is logged and skipped so one error does not stop the loop;
					// cancellation while waiting in DequeueAsync happens outside this try and ends
					// the loop.
					_logger.LogError(ex, "Error occurred. Message: {Message}", ex.Message);
				}
			}
		}
	}
}
