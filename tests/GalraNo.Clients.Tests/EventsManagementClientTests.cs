using GalraNo.EventsManagement.Abstractions.Clients;
using GalraNo.EventsManagement.Abstractions.Models;
using GalraNo.EventsManagement.Client.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GalraNo.Clients.Tests;

/// <summary>Issue 2 job 4: 104 events management clients against the ereceptionist area of GalraNoServer.</summary>
public sealed class EventsManagementClientTests : IClassFixture<GalraNoServerFixture>
{
    private readonly GalraNoServerFixture _server;

    public EventsManagementClientTests(GalraNoServerFixture server)
    {
        _server = server;
    }

    [Fact]
    public async Task VisitorsQueueItems()
    {
        var ct = CancellationToken.None;
        using var provider = _server.Services((s, c) => s.AddEventManagementClientsExternal(c));
        var queues = provider.GetRequiredService<IVisitorsQueuesApiKeyClient>();
        var queueId = Guid.NewGuid();
        var ids = new List<Guid>();
        foreach (var text in new[] { "A-001", "A-002", "A-003" })
        {
            ids.Add(await queues.CreateItem(queueId, new VisitorsQueueItemProperties { EventVisitorId = Guid.NewGuid(), Text = text }, ct));
        }

        // As 011 VisitorsQueueManager asks: the newest items that fit the display.
        var page = await queues.GetItems(queueId, 0, 2, null, "CreatedDate.desc", ct);
        Assert.Equal(3, page.Total);
        Assert.Equal(new[] { "A-003", "A-002" }, page.Items.Select(x => x.Text));

        await queues.DeleteItems(new[] { ids[2] }, ct);
        page = await queues.GetItems(queueId, 0, 2, null, "CreatedDate.desc", ct);
        Assert.Equal(new[] { "A-002", "A-001" }, page.Items.Select(x => x.Text));
        Assert.Empty((await queues.GetItems(Guid.NewGuid(), 0, 2, null, null, ct)).Items);
    }
}
