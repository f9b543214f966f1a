// Stand-in for the GalraNo cloud platform (not the real service): the order-management routes called by
// 092 OrderStation (GalraNoOrderStationClient). The station's hardware is the one "stationHardware" record;
// payment terminals are "paymentTerminals" records { terminalId, lastReceiptNumber }; end-of-day reports
// go to "reports". Records are added through the plain collection routes.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class OrderManagementArea
{
    public const string Prefix = "order-management";

    public static void Map(RouteGroupBuilder g)
    {
        g.MapGet("Stations/terminalHardware", (MemoryStore store) =>
            Json.Item(store.Collection(Prefix, "stationHardware").Values.FirstOrDefault()));

        g.MapPost("Reports", async (HttpRequest request, MemoryStore store) =>
            Results.Json(store.Add(Prefix, "reports", await Json.ReadObject(request))));

        // An unknown terminal answers 404, as the platform does for a terminal it does not know.
        g.MapGet("PaymentTerminals/string-id/{terminalId}/last-receipt-number", (string terminalId, MemoryStore store) =>
        {
            var terminal = FindTerminal(store, terminalId);
            return terminal == null
                ? Results.NotFound()
                : Results.Json(new JsonObject { ["lastReceiptNumber"] = Json.Get(terminal, "lastReceiptNumber")?.DeepClone() ?? 0 });
        });

        g.MapPut("PaymentTerminals/string-id/{terminalId}/last-receipt-number", async (string terminalId, HttpRequest request, MemoryStore store) =>
        {
            var terminal = FindTerminal(store, terminalId);
            if (terminal == null)
            {
                return Results.NotFound();
            }

            var body = await Json.ReadObject(request);
            lock (terminal)
            {
                terminal["lastReceiptNumber"] = Json.Get(body, "lastReceiptNumber")?.DeepClone();
            }

            return Results.Ok();
        });

        RestCollections.Map(g, Prefix);
    }

    private static JsonObject FindTerminal(MemoryStore store, string terminalId) =>
        store.Collection(Prefix, "paymentTerminals").Values.FirstOrDefault(x => Json.GetString(x, "terminalId") == terminalId);
}
