/*
 * Holds asynchronous work items in a thread-safe first-in, first-out queue and hands them out one
 * at a time; a semaphore counts the queued items, so DequeueAsync waits without polling.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Services.HostedServices
{
	public interface IBackgroundTaskQueue
	{
		void QueueBackgroundWorkItem(Func<CancellationToken, Task> workItem);

		Task<Func<CancellationToken, Task>> DequeueAsync(CancellationToken cancellationToken);
	}

	public class BackgroundTaskQueue : IBackgroundTaskQueue
	{
		public void QueueBackgroundWorkItem(Func<CancellationToken, Task> workItem)
		{
			if (workItem == null) throw new ArgumentNullException(nameof(workItem));

			_workItems.Enqueue(workItem);
			// Released only after the enqueue, so each waiter that wakes finds an item already in
			// the queue.
			_signal.Release();
		}

		public async Task<Func<CancellationToken, Task>> DequeueAsync(
			CancellationToken cancellationToken)
		{
			await _signal.WaitAsync(cancellationToken);
			_workItems.TryDequeue(out var workItem);

			return workItem;
		}

		private readonly ConcurrentQueue<Func<CancellationToken, Task>> _workItems =
			new ConcurrentQueue<Func<CancellationToken, Task>>();

		private readonly SemaphoreSlim _signal = new SemaphoreSlim(0);
	}
}
