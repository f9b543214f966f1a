using Microsoft.Extensions.Logging.Abstractions;
using RALDATIA.Services.HostedServices;
using Xunit;

namespace RALDATIA.Services.Tests;

public class HostedServicesTests
{
    [Fact]
    public async Task TaskQueue_RunsQueuedItemsInOrder_AndAFailingItemDoesNotStopIt()
    {
        var queue = new BackgroundTaskQueue();
        var service = new TaskQueueProcessingHostedService(queue, NullLoggerFactory.Instance);
        var done = new TaskCompletionSource<string>();
        var ran = new List<string>();

        queue.QueueBackgroundWorkItem(_ => { ran.Add("first"); return Task.CompletedTask; });
        queue.QueueBackgroundWorkItem(_ => throw new InvalidOperationException("broken item"));
        queue.QueueBackgroundWorkItem(_ => { ran.Add("third"); done.SetResult(string.Join(",", ran)); return Task.CompletedTask; });
        await service.StartAsync(CancellationToken.None);

        Assert.Equal("first,third", await done.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        await service.StopAsync(CancellationToken.None);
        Assert.Throws<ArgumentNullException>(() => queue.QueueBackgroundWorkItem(null));
    }
}
