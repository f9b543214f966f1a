// Stand-in for the GalraNo cloud platform (not the real service): the parking-management service's
// Process routes called by 051 Parking (GalraNoParkingClient). The gate hardware is the "hardwareItems"
// collection; access is granted to the codes of "accessCodes" and the plates of "licensePlates"
// (records { code } / { licensePlate }, added through the plain collection routes). Every decision is
// kept in "accessLogs".
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class ParkingManagementArea
{
    public const string Prefix = "parking-management";

    public static void Map(RouteGroupBuilder g)
    {
        g.MapGet("Process/device-configuration", (MemoryStore store) => Results.Json(new JsonObject
        {
            ["items"] = new JsonArray(store.Collection(Prefix, "hardwareItems").Values.Select(x => x.DeepClone()).ToArray()),
        }));

        g.MapPost("Process/code-scanned", async (HttpRequest request, MemoryStore store) =>
            Decide(store, await Json.ReadObject(request), "accessCodes", "code"));

        g.MapPost("Process/license-plate-recognized", async (HttpRequest request, MemoryStore store) =>
            Decide(store, await Json.ReadObject(request), "licensePlates", "licensePlate"));

        RestCollections.Map(g, Prefix);
    }

    private static IResult Decide(MemoryStore store, JsonObject body, string allowed, string property)
    {
        var value = Json.GetString(body, property);
        var granted = !string.IsNullOrEmpty(value) && store.Collection(Prefix, allowed).Values
            .Any(x => string.Equals(Json.GetString(x, property), value, StringComparison.OrdinalIgnoreCase));
        body["accessGranted"] = granted;
        store.Add(Prefix, "accessLogs", body);

        return Results.Json(new JsonObject
        {
            ["accessGranted"] = granted,
            ["errorCode"] = granted ? null : "AccessDenied",
            ["errorMessage"] = granted ? null : $"'{value}' has no access.",
        });
    }
}
