using Xunit;

namespace RALDATIA.Agent.Web.Tests;

/// <summary>
/// Each device route group through the agent's controller and IDeviceManager to the emulator
/// devices.xml names. A case is a chain of "METHOD route [body]" calls whose answers hold the expected text.
/// </summary>
[Collection(nameof(AgentHost))]
public class DeviceRoutesTests(AgentHost agent)
{
    [Theory]
    [InlineData("GET api/Printers|GET api/Printers/printer/status", "\"deviceStatus\"")]
    [InlineData("POST api/Locks/unlock?portNumber=1&instanceName=lock|GET api/Locks/state?portNumber=1&instanceName=lock", "\"lockLocked\":false")]
    [InlineData("POST api/Led/on?instanceName=led {\"portNumber\":1}|POST api/Led/off-all?instanceName=led", "")]
    [InlineData("PUT api/LedDisplays/display?instanceName=display {\"lines\":[\"Welcome\"]}", "")]
    [InlineData("PUT api/Monitors/brightness?value=40&instanceName=monitor|GET api/Monitors/brightness?instanceName=monitor", "40")]
    [InlineData("POST api/PageScanners/led/auto?instanceName=pages|GET api/PageScanners/status?instanceName=pages", "\"ledAuto\":true")]
    [InlineData("POST api/PaymentTerminals/pay?instanceName=payment {\"amount\":1.5}", "1.5")]
    [InlineData("PUT api/RfidReader/emulation/rfid/code \"04A1B2\"|GET api/RfidReader?instanceName=rfid", "04A1B2")]
    [InlineData("GET api/WeighingTerminals/stable-weight?instanceName=scale", "12")]
    [InlineData("PUT api/CardCollectors/enable?instanceName=collector|GET api/CardCollectors/take-card-in?instanceName=collector", "")]
    [InlineData("PUT api/CardDispensers/card-give-out InstanceName=dispenser", "0815")]
    [InlineData("GET api/Cameras|GET api/Cameras/camera", "\"modelName\":\"Generic\"")]
    [InlineData("POST api/Recognition/StartRecognition {\"cameraInstanceName\":\"camera\"}|POST api/Recognition/StopRecognition", "\"isSuccess\":true")]
    [InlineData("GET api/Phones/configuration/v2?instanceName=phone", "sip:kiosk@127.0.0.1")]
    [InlineData("PUT api/Speakers/volume?value=30&instanceName=speaker|GET api/Speakers/volume?instanceName=speaker", "30")]
    public async Task DeviceRouteGroup_ReachesItsEmulator(string calls, string expected)
    {
        var answers = "";
        foreach (var call in calls.Split('|'))
        {
            var (status, body) = await agent.Call(call);
            Assert.True(status < 300, $"{call}: {status} {body}");
            answers += body;
        }

        Assert.Contains(expected, answers);
    }

    [Fact]
    public async Task ProximitySensors_WaitForAnObjectNearby()
    {
        var answer = agent.Http.GetStringAsync("api/ProximitySensors?instanceName=proximity&waitForPresent=true&waitSeconds=10");
        while (!answer.IsCompleted)
        {
            agent.Sonar.Reading(1500); // the sonar streams its readings
            await Task.WhenAny(answer, Task.Delay(100));
        }

        Assert.Equal("true", await answer);
    }
}
