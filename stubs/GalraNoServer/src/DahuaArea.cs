// Stand-in for a Dahua access-control unit's JSON-RPC API (RPC2_Login / RPC2), not the real device.
// Login is the two-step digest: the first global.login answers a session with random and realm, the
// second must carry MD5(user:random:MD5(user:realm:password)) in upper-case hex. Accounts are added
// with POST dahua/users { userName, password }; inserted traffic-list records are listed by
// GET dahua/trafficList.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class DahuaArea
{
    public const string Prefix = "dahua";
    private const string Realm = "Login to STAND-IN";

    public static void Map(RouteGroupBuilder g)
    {
        g.MapPost("users", async (HttpRequest request, MemoryStore store) =>
            Results.Json(store.Add(Prefix, "users", await Json.ReadObject(request))));

        g.MapGet("trafficList", (MemoryStore store) =>
            Results.Json(new JsonArray(store.Collection(Prefix, "trafficList").Values.Select(r => r.DeepClone()).ToArray())));

        g.MapPost("RPC2_Login", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var parameters = Json.Get(body, "params") as JsonObject;
            var userName = Json.GetString(parameters, "userName");
            var sessionId = Json.GetString(body, "session");
            var sessions = store.Collection(Prefix, "sessions");

            if (string.IsNullOrEmpty(sessionId) || !Guid.TryParse(sessionId, out var id) || !sessions.TryGetValue(id, out var session))
            {
                var random = RandomNumberGenerator.GetInt32(100000000, int.MaxValue).ToString();
                id = store.Add(Prefix, "sessions", new JsonObject { ["userName"] = userName, ["random"] = random, ["loggedIn"] = false });
                return Reply(body, false, id.ToString(), new JsonObject { ["random"] = random, ["realm"] = Realm, ["encryption"] = "Default" });
            }

            var user = store.Collection(Prefix, "users").Values.FirstOrDefault(u => Json.GetString(u, "userName") == userName);
            var expected = user == null
                ? null
                : Md5($"{userName}:{Json.GetString(session, "random")}:{Md5($"{userName}:{Realm}:{Json.GetString(user, "password")}")}");
            var ok = expected != null && expected == Json.GetString(parameters, "password") && Json.GetString(session, "userName") == userName;
            session["loggedIn"] = ok;
            return Reply(body, ok, sessionId, ok ? new JsonObject { ["keepAliveInterval"] = 60 } : null);
        });

        g.MapPost("RPC2", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var sessionId = Json.GetString(body, "session");
            var session = Guid.TryParse(sessionId, out var id) ? store.Find(Prefix, "sessions", id) : null;
            if (session == null || Json.GetString(session, "loggedIn") != "true")
            {
                return Reply(body, false, sessionId, null);
            }

            var parameters = Json.Get(body, "params") as JsonObject;
            switch (Json.GetString(body, "method"))
            {
                case "RecordUpdater.factory.instance" when Json.GetString(parameters, "name") == "TrafficList":
                    var handle = RandomNumberGenerator.GetInt32(1000, int.MaxValue);
                    session["trafficListObject"] = handle;
                    return Reply(body, JsonValue.Create(handle), sessionId, null);
                case "RecordUpdater.insert" when Json.GetString(parameters, "object") == Json.GetString(session, "trafficListObject")
                                                && Json.Get(parameters, "record") is JsonObject record:
                    store.Add(Prefix, "trafficList", (JsonObject)record.DeepClone());
                    return Reply(body, true, sessionId, null);
                default:
                    return Reply(body, false, sessionId, null);
            }
        });
    }

    private static IResult Reply(JsonObject request, JsonNode result, string session, JsonObject parameters) =>
        Results.Json(new JsonObject
        {
            ["id"] = Json.Get(request, "id")?.DeepClone(),
            ["result"] = result,
            ["params"] = parameters,
            ["session"] = session,
        });

    private static string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text)));
}
