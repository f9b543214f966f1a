using System.Net.Http.Json;
using System.Text.Json;
using GalraNo.DeviceManagement.Abstractions.Clients;
using GalraNo.DeviceManagement.Abstractions.Models;
using GalraNo.DeviceManagement.Client;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GalraNo.Clients.Tests;

/// <summary>082 device management clients against the device-management area of GalraNoServer.</summary>
public sealed class DeviceManagementClientTests : IClassFixture<GalraNoServerFixture>
{
    private readonly GalraNoServerFixture _server;

    public DeviceManagementClientTests(GalraNoServerFixture server)
    {
        _server = server;
    }

    [Fact]
    public async Task PrintDocumentStatusAndGroups()
    {
        var ct = CancellationToken.None;

        // 044 PrintService reports a print job through PrintDocumentsClient built on the agent's HttpClient.
        var printDocuments = new PrintDocumentsClient(_server.AgentHttpClient("device-management"));
        var documentId = Guid.NewGuid();
        await printDocuments.UpdatePrintDocumentStatus(documentId, PrintDocumentStatus.Error, "Paper out", ct);
        using var http = new HttpClient();
        var document = await http.GetFromJsonAsync<JsonElement>($"{_server.BaseUrl}device-management/PrintDocuments/{documentId}", ct);
        Assert.Equal((int)PrintDocumentStatus.Error, document.GetProperty("status").GetInt32());
        Assert.Equal("Paper out", document.GetProperty("description").GetString());

        using var provider = _server.Services((s, c) => s.AddDeviceManagementClients(c));
        await provider.GetRequiredService<IPrintDocumentsClient>().UpdatePrintDocumentStatus(documentId, PrintDocumentStatus.Printed, null, ct);
        document = await http.GetFromJsonAsync<JsonElement>($"{_server.BaseUrl}device-management/PrintDocuments/{documentId}", ct);
        Assert.Equal((int)PrintDocumentStatus.Printed, document.GetProperty("status").GetInt32());
        var groups = provider.GetRequiredService<IGroupClient>();
        var companyId = Guid.NewGuid();
        var groupId = await groups.CreateGroupAsync(new GroupModel { CompanyId = companyId, Name = "Lobby kiosks" }, ct);

        Assert.Equal("Lobby kiosks", (await groups.GetGroupAsync(groupId, ct)).Name);
        Assert.Equal(groupId, (await groups.GetGroupsAsync(companyId: companyId, cancellationToken: ct)).Items.Single().Id);
        Assert.Equal("Lobby kiosks", (await groups.GetNames(new[] { groupId }, companyId, ct)).Single().Name);

        await groups.DeleteGroupAsync(groupId, ct);
        await Assert.ThrowsAsync<HttpRequestException>(() => groups.GetGroupAsync(groupId, ct));
    }

    [Fact]
    public async Task DeviceCreatedWithoutCompany_ReadsBackWithTheCallersCompany()
    {
        var ct = CancellationToken.None;
        using var provider = _server.Services((s, c) => s.AddDeviceManagementClients(c));
        var devices = provider.GetRequiredService<IDeviceClient>();

        var id = Guid.Parse(await devices.CreateDeviceAsync(new DeviceModel { Name = "Lobby kiosk" }, ct));

        // DeviceDto.CompanyId is not nullable: a device kept without one could not be read back.
        Assert.NotEqual(Guid.Empty, (await devices.GetDeviceAsync(id, ct)).CompanyId);
        Assert.Contains(id, (await devices.GetDevicesAsync(cancellationToken: ct)).Items.Select(d => d.Id));
    }
}
