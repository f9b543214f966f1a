using System.Net;
using System.Net.Http.Json;
using Xunit;

namespace RALDATIA.Agent.Web.Tests;

/// <summary>The agent's routes as its Startup serves them.</summary>
[Collection(nameof(AgentHost))]
public class WebApiTests(AgentHost agent)
{
    [Fact]
    public async Task DiscoverHealthAndSwagger()
    {
        var discover = await agent.Http.GetFromJsonAsync<Dictionary<string, string>>("discover");
        Assert.Equal(agent.Url, discover!["applicationUrl"]);
        Assert.Equal(HttpStatusCode.OK, (await agent.Http.GetAsync("health")).StatusCode);
        var swagger = await agent.Http.GetStringAsync("swagger/v1/swagger.json");
        Assert.Contains("\"/Discover\"", swagger);
    }

    [Fact]
    public async Task UnknownDevice_IsBadRequestNamingClassAndInstance()
    {
        var response = await agent.Http.GetAsync("api/DocumentScanners/scan?instanceName=nowhere");

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.Equal("Device not found. Class: DocumentScanner. Instance name: nowhere", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task OfflineStart_AnswersThePlatformsCallLogsAsUnavailable()
    {
        var (status, body) = await agent.Call("POST api/call-logs {\"status\":0,\"callerDisplayName\":\"Visitor\"}");

        Assert.True(status == 503, $"{status} {body}");
        Assert.Contains("offline mode", body);
    }
}
