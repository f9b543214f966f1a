/*
 * Contract for queuing cancellable work items and for asynchronously awaiting the next one to run.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Services.HostedServices
{
	public interface IBackgroundTaskQueue
	{
		void QueueBackgroundWorkItem(Func<CancellationToken, Task> workItem);
		Task<Func<CancellationToken, Task>> DequeueAsync(CancellationToken cancellationToken);
	}
}
