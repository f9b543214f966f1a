// Stand-in for the GalraNo cloud platform (not the real service): the device-management service
// (devices, deviceVariables, groups, PackageReleases, customers, PrintDocuments called by GalraNo.DeviceManagement.Client).
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class DeviceManagementArea
{
    public const string Prefix = "device-management";
    private const string Devices = "devices";

    public static void Map(RouteGroupBuilder g)
    {
        // PUT PrintDocuments/{id}/status { status, description } (044 PrintService). The job record is
        // made on first report, since the documents are queued by the platform's own UI.
        g.MapPut("PrintDocuments/{id:guid}/status", async (Guid id, HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            store.Upsert(Prefix, "PrintDocuments", id, new JsonObject
            {
                ["status"] = Json.Get(body, "status")?.DeepClone(),
                ["description"] = Json.GetString(body, "description"),
            });
            return Results.Ok();
        });

        // Create answers the id as plain text (the client reads Post<string>); a device sent without a company gets the caller's.
        g.MapPost("devices", async (HttpRequest request, MemoryStore store) =>
        {
            var body = UserManagementArea.WithCallerCompany(await Json.ReadObject(request), request);
            body["id"] = (Json.GetGuid(body, "deviceId") ?? Guid.NewGuid()).ToString();
            return Results.Text(store.Add(Prefix, Devices, body).ToString());
        });
        g.MapPut("devices", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var id = Json.GetGuid(body, "deviceId");
            if (id == null || store.Find(Prefix, Devices, id.Value) == null)
            {
                return Results.NotFound();
            }

            store.Upsert(Prefix, Devices, id.Value, body);
            return Results.Ok();
        });
        g.MapPut("devices/{id:guid}/license", async (Guid id, HttpRequest request, MemoryStore store) =>
        {
            var licenseId = await Json.Read(request);
            store.Upsert(Prefix, Devices, id, new JsonObject { ["licenseId"] = licenseId?.DeepClone() });
            return Results.Ok();
        });

        // Find: 404 when the device is unknown.
        g.MapGet("devices/{id:guid}/authInfo", (Guid id, MemoryStore store) => DeviceView(store, id, "groupId", "companyId", "status", "accessType"));
        g.MapGet("devices/{id:guid}/info", (Guid id, MemoryStore store) => DeviceView(store, id, "name", "groupId", "companyId", "timeZone"));
        g.MapGet("devices/{id:guid}/timezone", (Guid id, MemoryStore store) => DeviceView(store, id, "timeZone"));
        g.MapGet("devices/timezones", (HttpRequest request, MemoryStore store) => DeviceList(store, request, "ids", "timeZone"));
        g.MapGet("devices/statuses", (HttpRequest request, MemoryStore store) => DeviceList(store, request, "ids", "status"));
        g.MapGet("devices/namesWithGroup", (HttpRequest request, MemoryStore store) => DeviceList(store, request, "ids", "name", "groupId"));

        g.MapGet("devices/CountDevicesCountWithLicenses", (HttpRequest request, MemoryStore store) =>
        {
            var exclude = Json.QueryGuids(request, "excludeDevice");
            var devices = store.Collection(Prefix, Devices).Values.Where(d => !exclude.Contains(Json.GetGuid(d, "id") ?? Guid.Empty)).ToArray();
            return Results.Json(Json.QueryGuids(request, "ids").Select(licenseId => new JsonObject
            {
                ["licenseId"] = licenseId.ToString(),
                ["devicesCount"] = devices.Count(d => Json.GetGuid(d, "licenseId") == licenseId),
            }).ToArray());
        });

        // Messages to devices are recorded, as the platform would forward them over its hub.
        g.MapPost("devices/{id:guid}/SendMessage", async (Guid id, HttpRequest request, MemoryStore store) =>
            Message(store, await Json.ReadObject(request), "deviceId", id));
        g.MapPost("devices/SendMessageToCompanyDevices", async (HttpRequest request, MemoryStore store) =>
            Message(store, await Json.ReadObject(request), null, Guid.Empty));
        g.MapPost("groups/{id:guid}/devices/SendMessage", async (Guid id, HttpRequest request, MemoryStore store) =>
            Message(store, await Json.ReadObject(request), "groupId", id));

        // devices/configuration: the configuration of the device whose access token calls (its "configuration" record,
        // under the device id), carrying that device's id; 401 without a valid device token.
        g.MapGet("devices/configuration", (HttpRequest request, MemoryStore store) =>
        {
            var deviceId = AgentServicesArea.CallerDevice(request, store);
            if (deviceId == null)
            {
                return Results.Unauthorized();
            }

            var configuration = store.Find(Prefix, "configuration", deviceId.Value)?.DeepClone() as JsonObject ?? new JsonObject();
            configuration["id"] = deviceId.ToString();
            return Results.Json(configuration);
        });

        g.MapGet("devices/logs", (HttpRequest request, MemoryStore store) =>
            Json.Page(RestCollections.Filter(store.Collection(Prefix, "logs").Values, request), request));

        g.MapGet("deviceVariables", (HttpRequest request, MemoryStore store) =>
        {
            string name = request.Query["name"], pluginName = request.Query["pluginName"];
            var deviceId = Json.QueryGuids(request, "deviceId").FirstOrDefault();
            return Json.Page(store.Collection(Prefix, "deviceVariables").Values.Where(v =>
                Json.GetGuid(v, "deviceId") == deviceId
                && (name == null || Json.GetString(v, "name") == name)
                && (pluginName == null || Json.GetString(v, "pluginName") == pluginName)), request);
        });
        g.MapGet("deviceVariables/device-ids-with-variable", (HttpRequest request, MemoryStore store) =>
        {
            string name = request.Query["name"], value = request.Query["value"], pluginName = request.Query["pluginName"];
            bool useContains = bool.TryParse(request.Query["useContains"], out var c) && c;
            return Results.Json(store.Collection(Prefix, "deviceVariables").Values.Where(v =>
                    Json.GetString(v, "name") == name
                    && (pluginName == null || Json.GetString(v, "pluginName") == pluginName)
                    && (useContains ? (Json.GetString(v, "value") ?? string.Empty).Contains(value ?? string.Empty) : Json.GetString(v, "value") == value))
                .Select(v => Json.GetGuid(v, "deviceId")).Distinct().ToArray());
        });

        g.MapGet("customers", (MemoryStore store) =>
        {
            var customers = store.Collection(Prefix, "customers").Values.Select(x => x.DeepClone()).ToArray();
            return Results.Json(new JsonObject { ["customers"] = new JsonArray(customers), ["total"] = customers.Length });
        });

        g.MapPost("PackageReleases", async (HttpRequest request, MemoryStore store) =>
            Results.Text(store.Add(Prefix, "PackageReleases", await Json.ReadObject(request)).ToString()));
        g.MapGet("PackageReleases", (HttpRequest request, MemoryStore store) =>
        {
            var packageId = Json.QueryGuids(request, "packageId").FirstOrDefault();
            string minVersion = request.Query["minVersion"];
            var releases = store.Collection(Prefix, "PackageReleases").Values
                .Where(r => Json.GetGuid(r, "packageId") == packageId
                            && (string.IsNullOrEmpty(minVersion) || !Version.TryParse(minVersion, out var min)
                                || (Version.TryParse(Json.GetString(r, "version"), out var v) && v >= min)))
                .Select(r => r.DeepClone()).ToArray();
            return Results.Json(new JsonObject { ["packageReleases"] = new JsonArray(releases), ["total"] = releases.Length });
        });

        RestCollections.Map(g, Prefix);
    }

    private static IResult DeviceView(MemoryStore store, Guid id, params string[] fields)
    {
        var device = store.Find(Prefix, Devices, id);
        return device == null ? Results.NotFound() : Results.Json(View(device, fields));
    }

    private static IResult DeviceList(MemoryStore store, HttpRequest request, string idsKey, params string[] fields)
    {
        return Results.Json(Json.QueryGuids(request, idsKey)
            .Select(id => store.Find(Prefix, Devices, id))
            .Where(d => d != null)
            .Select(d => View(d, fields))
            .ToArray());
    }

    private static JsonObject View(JsonObject device, string[] fields)
    {
        lock (device)
        {
            var view = new JsonObject { ["id"] = Json.GetString(device, "id") };
            foreach (var field in fields)
            {
                view[field] = Json.Get(device, field)?.DeepClone();
            }

            return view;
        }
    }

    private static IResult Message(MemoryStore store, JsonObject body, string targetKey, Guid targetId)
    {
        if (targetKey != null)
        {
            body[targetKey] = targetId.ToString();
        }

        store.Add(Prefix, "messages", body);
        return Results.Ok();
    }
}
