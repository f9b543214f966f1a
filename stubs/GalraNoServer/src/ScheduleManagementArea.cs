// Stand-in for the GalraNo cloud platform (not the real service): the schedule-management routes the agent's
// 110 GalraNoScheduleManagementClient calls. Published schedules are the "schedules" collection (PublishedScheduleDto
// records with the deviceId they are published to: screenSaver, scheduleItems), priority content the "PriorityContent"
// collection (PriorityContentForDeviceDto records with the deviceId they are for, or isAllGroups for every device);
// both are added through the plain collection routes.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class ScheduleManagementArea
{
    public const string Prefix = "schedule-management";

    public static void Map(RouteGroupBuilder g)
    {
        // GET schedules/published/{deviceId} : the schedule published to the device; 404 when none is.
        g.MapGet("schedules/published/{deviceId:guid}", (Guid deviceId, MemoryStore store) =>
            Json.Item(store.Collection(Prefix, "schedules").Values.FirstOrDefault(x => Json.GetGuid(x, "deviceId") == deviceId)));

        // GET PriorityContent/for-device : the priority content of the device whose access token calls; 401 without one.
        g.MapGet("PriorityContent/for-device", (HttpRequest request, MemoryStore store) =>
        {
            var deviceId = AgentServicesArea.CallerDevice(request, store);
            return deviceId == null
                ? Results.Unauthorized()
                : Results.Json(store.Collection(Prefix, "PriorityContent").Values
                    .Where(x => Json.GetGuid(x, "deviceId") == deviceId || Json.GetString(x, "isAllGroups") == "true")
                    .Select(x => x.DeepClone()).ToArray());
        });

        RestCollections.Map(g, Prefix);
    }
}
