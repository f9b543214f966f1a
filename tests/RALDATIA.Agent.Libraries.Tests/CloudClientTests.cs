using GalraNo.DeviceManagement.Domain.Shared.Enums;
using RALDATIA.Agent.GalraNoClient.Services;
using Xunit;

namespace RALDATIA.Agent.Libraries.Tests;

public class CloudClientTests
{
    [Fact]
    public async Task DeviceManagementClient_ReadsVariables_WithDeviceToken_FromUrlsInSettings()
    {
        using var platform = new Platform();
        await platform.Post("device-management/deviceVariables", new
        {
            deviceId = platform.DeviceId,
            name = "room_ID",
            pluginName = "roomBooking",
            type = (int)DeviceVariableType.String,
            values = new Dictionary<string, object> { ["en"] = "R-101" },
        });

        var client = new GalraNoDeviceManagementClient(platform.UrlHelper, null, platform.Device);
        var variables = await client.GetDeviceVariables();

        Assert.Equal(platform.BaseUrl + "device-management", client.GalraNoClient.BaseUrl);
        var variable = Assert.Single(variables);
        Assert.Equal("room_ID", variable.Name);
        Assert.Equal("R-101", variable.Values["en"].ToString());
    }
}
