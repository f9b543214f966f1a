using System.Net.Http.Json;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Helpers;
using GalraNo.EventsManagement.Abstractions.Clients;
using GalraNo.EventsManagement.Abstractions.Models;
using GalraNo.EventsManagement.Client.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GalraNo.Clients.Tests;

/// <summary>104 events management clients against the ereceptionist area of GalraNoServer.</summary>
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

        // As 011 VisitorsQueueManager asks: the newest items that fit the display (two lines: 0..1, the end inclusive).
        var page = await queues.GetItems(queueId, 0, 1, null, "CreatedDate.desc", ct);
        Assert.Equal(3, page.Total);
        Assert.Equal(new[] { "A-003", "A-002" }, page.Items.Select(x => x.Text));

        await queues.DeleteItems(new[] { ids[2] }, ct);
        page = await queues.GetItems(queueId, 0, 1, null, "CreatedDate.desc", ct);
        Assert.Equal(new[] { "A-002", "A-001" }, page.Items.Select(x => x.Text));
        Assert.Empty((await queues.GetItems(Guid.NewGuid(), 0, 2, null, null, ct)).Items);
    }

    [Fact]
    public async Task EventsContactsAndTemplates_AsTheClientsAskForThem()
    {
        var ct = CancellationToken.None;
        using var provider = _server.Services((s, c) => s.AddEventManagementClientsExternal(c));
        var events = provider.GetRequiredService<IEventsApiKeyClient>();

        // Events created without a company read back (EventDto.CompanyId is not nullable), and every page of 100 reads whole.
        var eventIds = new List<Guid>();
        for (var i = 0; i < 150; i++)
        {
            eventIds.Add(await events.CreateEvent(new CreateEventDto { Title = $"Visit {i}" }, ct));
        }

        Assert.NotEqual(Guid.Empty, (await events.GetEvent(eventIds[0], false, ct)).CompanyId);
        var all = await GetDataInPagesHelper.GetDataInPages(new PageQuery(), q => events.GetEvents(q, null, false, false, ct));
        Assert.Equal(eventIds.Order(), all.Items.Select(e => e.Id).Order());

        var contacts = provider.GetRequiredService<IContactsApiKeyClient>();
        var contactId = await contacts.CreateContact(new CreateContactDto { FirstName = "Ada", LastName = "Lovelace", Email = "ada@example.org", ExternalId = "HR#7" }, ct);
        // The whole external id is one path segment, "#" included.
        Assert.Equal(contactId, (await contacts.FindContactByExternalId("HR#7", null, ct))?.Id);
        Assert.Null(await contacts.FindContactByExternalId("HR-8", null, ct));
        var name = Assert.Single(await contacts.GetNames([contactId], ct));
        Assert.Equal(("Ada Lovelace", "ada@example.org"), (name.FullName, name.Email));

        using var admin = new HttpClient { BaseAddress = new Uri(_server.BaseUrl + "ereceptionist/") };
        foreach (var (language, subject) in new[] { ("de", "Einladung"), ("en", "Invitation") })
        {
            (await admin.PostAsJsonAsync("email-templates", new { key = "invitation", language, subject }, ct)).EnsureSuccessStatusCode();
        }

        var templates = provider.GetRequiredService<IEmailTemplateApiKeyClient>();
        Assert.Equal("Invitation", (await templates.GetEmailTemplateByKey("invitation", "en", ct)).Subject);
    }
}
