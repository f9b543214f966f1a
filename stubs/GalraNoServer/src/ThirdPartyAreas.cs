// Stand-ins for the third-party servers the agent's integrations call (not the real services):
// each one answers under its own path prefix of this app.
using Microsoft.AspNetCore.Builder;

namespace GalraNoServer;

internal static class ThirdPartyAreas
{
    public static void Map(WebApplication app)
    {
        CiscoIseArea.Map(app.MapGroup(CiscoIseArea.Prefix));
        DahuaArea.Map(app.MapGroup(DahuaArea.Prefix));
        SaltoArea.Map(app.MapGroup(SaltoArea.Prefix));
        ExtremeCloudArea.Map(app.MapGroup(ExtremeCloudArea.Prefix));
        LancomArea.Map(app.MapGroup(LancomArea.Prefix));
    }
}
