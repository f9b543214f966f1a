using RALDATIA.Services;
using Unity;
using Xunit;

namespace RALDATIA.Agent.Web.Tests;

/// <summary>
/// The agent's platform, content, integration and application routes, one case per group,
/// "METHOD route [body]" answered with the status and text expected ({token}: the device's access token) by the
/// online agent. Not here: api/If6040 (needs the platform's device variables and credentials) and
/// api/ExternalApplications (its manager goes straight to WPF).
/// </summary>
[Collection(nameof(OnlineAgentHost))]
public class RoutesTests(OnlineAgentHost agent)
{
    [Theory]
    [InlineData("GET api/Auth/getData", 200, "\"value\":\"{token}\"")]
    [InlineData("GET api/platform/device-management/devices/timezones?ids=00000000-0000-0000-0000-000000000001", 200, "[")]
    [InlineData("POST api/call-logs {\"status\":0,\"callerDisplayName\":\"Visitor\"}", 201, "-")]
    [InlineData("GET api/Files/00000000-0000-0000-0000-000000000001/download", 404, "")]
    [InlineData("POST api/Files/load [\"00000000-0000-0000-0000-000000000001\"]", 200, "")]
    [InlineData("GET api/Projects/00000000-0000-0000-0000-000000000001/config", 404, "")]
    [InlineData("GET api/WayFinding/00000000-0000-0000-0000-000000000001/floorsForBuilder", 404, "")]
    [InlineData("GET api/DeviceVariables", 200, "\"name\":\"greeting\"")]
    [InlineData("POST api/Integrations/card-management/card-verification {\"cardNumber\":\"4711\"}", 200, "\"verificationOk\":true")]
    [InlineData("POST api/Customizations/asip-login {\"url\":\"http://127.0.0.1:9/\",\"lastName\":\"Muster\",\"idCard\":\"1\"}", 200, "\"success\":false")]
    [InlineData("GET api/Plugin/licenses", 200, "[]")]
    [InlineData("GET api/Application/IsPreviewAvailable", 200, "false")]
    [InlineData("GET api/Application/platform-device", 200, "\"id\"")]
    [InlineData("POST api/Application/renderer/set-alive", 200, "")]
    [InlineData("PUT api/Keyboard/theme {}", 200, "")]
    [InlineData("PUT api/EmbeddedBrowsers/00000000-0000-0000-0000-000000000001/close", 200, "")]
    public async Task RouteGroup_Answers(string call, int status, string expected)
    {
        var (actualStatus, body) = await agent.Call(call);

        Assert.True(status == actualStatus, $"{call}: {actualStatus} {body}");
        Assert.Contains(expected.Replace("{token}", agent.Container.Resolve<ICommunicationDataManager>().AccessToken), body);
    }
}
