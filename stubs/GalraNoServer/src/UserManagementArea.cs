// Stand-in for the GalraNo cloud platform (not the real service): the user-management service
// (Companies and their module settings, CompanyModules, call-logs, Auth, and plain collections such as
// Users, Roles, Licenses, Locations, Resources, Modules, UserGroups, Languages called by GalraNo.UserManagement.Client).
// The caller's company is the Company-ID header when sent, else the one default company.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class UserManagementArea
{
    public const string Prefix = "user-management";
    public const string CompanyIdHeader = "Company-ID";

    /// <summary>The company of callers that send no Company-ID header.</summary>
    public static readonly Guid DefaultCompanyId = new("6a1d0c1e-0000-4000-8000-00000000c0de");

    private const string Settings = "moduleSettings";
    private const string CallLogs = "call-logs";

    public static void Map(RouteGroupBuilder g)
    {
        // Module settings: one record per company, { companyId, modules: { moduleKey: { key: value } } }.
        g.MapGet("Companies/modules/{moduleKey}/settings/{key}", (string moduleKey, string key, HttpRequest request, MemoryStore store) =>
            Results.Json(new JsonObject { ["value"] = SettingValue(store, CallerCompany(request), moduleKey, key) }));

        g.MapGet("Companies/modules/{moduleKey}/settings", (string moduleKey, HttpRequest request, MemoryStore store) =>
            Results.Json(ModuleSettings(store, CallerCompany(request), moduleKey, request.Query["keys"].ToArray())));

        g.MapPut("Companies/modules/{moduleKey}/settings", async (string moduleKey, HttpRequest request, MemoryStore store) =>
        {
            SetSettings(store, CallerCompany(request), moduleKey, await Json.ReadObject(request));
            return Results.Ok();
        });

        g.MapPut("Companies/{companyId:guid}/modules/{moduleKey}/settings", async (Guid companyId, string moduleKey, HttpRequest request, MemoryStore store) =>
        {
            SetSettings(store, companyId, moduleKey, await Json.ReadObject(request));
            return Results.Ok();
        });

        g.MapPut("Companies/{companyId:guid}/modules", async (Guid companyId, HttpRequest request, MemoryStore store) =>
        {
            store.Upsert(Prefix, "Companies", companyId, new JsonObject { ["modules"] = await Json.Read(request) });
            return Results.Ok();
        });

        // GET CompanyModules?companyId&moduleKey&settingsKeys= : CompanyModulesDto.
        g.MapGet("CompanyModules", (HttpRequest request, MemoryStore store) =>
        {
            var companyIds = Json.QueryGuids(request, "companyId");
            string moduleKey = request.Query["moduleKey"];
            var keys = request.Query["settingsKeys"].ToArray();
            var companies = store.Collection(Prefix, Settings).Values
                .Select(x => Json.GetGuid(x, "id")!.Value)
                .Where(id => companyIds.Length == 0 || companyIds.Contains(id));
            var result = new JsonArray();
            foreach (var companyId in companies)
            {
                var modules = store.Find(Prefix, Settings, companyId)!["modules"] as JsonObject ?? new JsonObject();
                var moduleDtos = new JsonArray();
                foreach (var (key, _) in modules.ToArray())
                {
                    if (moduleKey == null || key == moduleKey)
                    {
                        moduleDtos.Add(new JsonObject { ["moduleKey"] = key, ["companyModuleSettings"] = ModuleSettings(store, companyId, key, keys) });
                    }
                }

                result.Add(new JsonObject { ["companyId"] = companyId.ToString(), ["companyModulesSettings"] = moduleDtos });
            }

            return Results.Json(new JsonObject { ["companyModules"] = result });
        });

        g.MapGet("Companies/{companyId:guid}/settings", (Guid companyId, MemoryStore store) =>
            Results.Json(store.Find(Prefix, "Companies", companyId)?["settings"]?.DeepClone() ?? new JsonObject { ["timeZone"] = "UTC" }));
        g.MapGet("Companies/{companyId:guid}/restrictions/email", () => Results.Json(new JsonObject { ["canSendEmail"] = true }));
        g.MapGet("Companies/{companyId:guid}/restrictions/sms", () => Results.Json(new JsonObject { ["canSendSms"] = true }));

        // call-logs: POST (company from the Company-ID header), PUT {id} status changes, PUT {id}/rating.
        g.MapPost(CallLogs, async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            body["companyId"] = CallerCompany(request).ToString();
            return Results.Json(store.Add(Prefix, CallLogs, body));
        });
        g.MapPut(CallLogs + "/{id:guid}", async (Guid id, HttpRequest request, MemoryStore store) =>
            await UpdateExisting(store, CallLogs, id, await Json.ReadObject(request)));
        g.MapPut(CallLogs + "/{id:guid}/rating", async (Guid id, HttpRequest request, MemoryStore store) =>
            await UpdateExisting(store, CallLogs, id, await Json.ReadObject(request)));

        // Auth: any sign-in succeeds with a fixed stand-in token (020 TokenDto's snake_case names).
        g.MapPost("Auth/signin", () => Token());
        g.MapPost("Auth/signin-verify", () => Token());
        g.MapPost("Auth/create-code", () => Results.Json(new JsonObject { ["code"] = Guid.NewGuid().ToString("N") }));
        g.MapPost("Auth/create-or-get-code", () => Results.Json(new JsonObject { ["code"] = Guid.NewGuid().ToString("N") }));

        RestCollections.Map(g, Prefix);
    }

    public static Guid CallerCompany(HttpRequest request)
    {
        return Guid.TryParse(request.Headers[CompanyIdHeader].ToString(), out var id) ? id : DefaultCompanyId;
    }

    /// <summary>Gives a record sent without a company (none, or null) the caller's company, as the platform does.</summary>
    public static JsonObject WithCallerCompany(JsonObject body, HttpRequest request)
    {
        if (Json.GetGuid(body, "companyId") == null)
        {
            body.Remove("CompanyId");
            body["companyId"] = CallerCompany(request).ToString();
        }

        return body;
    }

    private static string SettingValue(MemoryStore store, Guid companyId, string moduleKey, string key)
    {
        var module = store.Find(Prefix, Settings, companyId)?["modules"]?[moduleKey] as JsonObject;
        return Json.GetString(module, key);
    }

    private static JsonArray ModuleSettings(MemoryStore store, Guid companyId, string moduleKey, string[] keys)
    {
        var module = store.Find(Prefix, Settings, companyId)?["modules"]?[moduleKey] as JsonObject ?? new JsonObject();
        return new JsonArray(module
            .Where(x => keys.Length == 0 || keys.Contains(x.Key, StringComparer.OrdinalIgnoreCase))
            .Select(x => (JsonNode)new JsonObject { ["key"] = x.Key, ["value"] = x.Value?.DeepClone() })
            .ToArray());
    }

    private static void SetSettings(MemoryStore store, Guid companyId, string moduleKey, JsonObject settings)
    {
        var record = store.Upsert(Prefix, Settings, companyId, null);
        lock (record)
        {
            var modules = record["modules"] as JsonObject ?? new JsonObject();
            var module = modules[moduleKey] as JsonObject ?? new JsonObject();
            foreach (var (key, value) in settings)
            {
                module[key] = value?.DeepClone();
            }

            modules[moduleKey] = module;
            record["modules"] = modules;
        }
    }

    private static Task<IResult> UpdateExisting(MemoryStore store, string collection, Guid id, JsonObject changes)
    {
        if (store.Find(Prefix, collection, id) == null)
        {
            return Task.FromResult(Results.NotFound());
        }

        store.Upsert(Prefix, collection, id, changes);
        return Task.FromResult(Results.Ok());
    }

    private static IResult Token()
    {
        return Results.Json(new JsonObject
        {
            ["token_type"] = "Bearer",
            ["access_token"] = "galrano-stand-in-token",
            ["expires_in"] = 3600,
            ["refresh_token"] = "galrano-stand-in-refresh",
            ["refresh_expires_in"] = 86400,
        });
    }
}
