// Stand-in for the LANCOM Management Cloud hotspot voucher API (not the real service):
// POST lancom/vouchers with "Authorization: LMC-API-KEY <key>" and the body
// { networkName, validUntil: "yyyy-MM-dd", count?: 1, devices?: 1 } stores the vouchers and answers
// them as CSV with LMC's German headers. Keys are added with POST lancom/api-keys { key } (no
// authorization needed for that call).
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class LancomArea
{
    public const string Prefix = "lancom";

    public static void Map(RouteGroupBuilder g)
    {
        g.MapPost("api-keys", async (HttpRequest request, MemoryStore store) =>
            Results.Json(store.Add(Prefix, "api-keys", await Json.ReadObject(request))));

        g.MapPost("vouchers", async (HttpRequest request, MemoryStore store) =>
        {
            string header = request.Headers.Authorization;
            const string scheme = "LMC-API-KEY ";
            if (header == null || !header.StartsWith(scheme, StringComparison.Ordinal)
                || !store.Collection(Prefix, "api-keys").Values.Any(k => Json.GetString(k, "key") == header[scheme.Length..]))
            {
                return Results.Unauthorized();
            }

            var body = await Json.ReadObject(request);
            var network = Json.GetString(body, "networkName");
            if (string.IsNullOrEmpty(network)
                || !DateOnly.TryParseExact(Json.GetString(body, "validUntil"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var validUntil))
            {
                return Results.BadRequest(new { message = "networkName and validUntil (yyyy-MM-dd) are required" });
            }

            var count = int.TryParse(Json.GetString(body, "count"), out var c) ? c : 1;
            var devices = int.TryParse(Json.GetString(body, "devices"), out var d) ? d : 1;
            var days = validUntil.DayNumber - DateOnly.FromDateTime(DateTime.Today).DayNumber;
            var csv = new StringBuilder("Gültigkeitsdauer in Tage,Verfallsdatum,Anzahl erlaubter Geräte,Netz,Voucher\n");
            for (var i = 0; i < count; i++)
            {
                var code = Convert.ToHexString(Guid.NewGuid().ToByteArray())[..8];
                store.Add(Prefix, "vouchers", new JsonObject { ["network"] = network, ["voucher"] = code, ["validUntil"] = validUntil.ToString("yyyy-MM-dd"), ["devices"] = devices });
                csv.Append($"{days},{validUntil.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture)},{devices},{network},{code}\n");
            }

            return Results.Text(csv.ToString(), "text/csv", Encoding.UTF8);
        });
    }
}
