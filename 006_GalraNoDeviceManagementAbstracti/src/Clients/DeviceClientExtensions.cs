/*
 * Extension methods over IDeviceClient and CachedCall<IDeviceClient> that resolve device names,
 * group names, statuses, info and variable values. The Fill methods collect ids from caller items,
 * fetch names in one batch and write them back through caller setters. The Cached methods wrap
 * single-device requests in CachedCall.Call under a string key. Each Reset method rebuilds the
 * same key through GetKey, so changing a key prefix in one method means changing it in its pair.
 * Variable readers reduce a QueryList to the first value of the first variable through
 * GetVariableString.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Dto;
using GalraNo.Common.Models.Helpers;
using GalraNo.DeviceManagement.Abstractions.Models;
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace GalraNo.DeviceManagement.Abstractions.Clients
{
    public static class DeviceClientExtensions
    {
        /// <summary>
        /// Hands FillStringProperties a lookup that resolves a batch of ids through GetNames below;
        /// collecting ids and matching names back is left to FillStringProperties.
        /// </summary>
        public static async Task FillNames<T>(this IDeviceClient client, T[] items, Func<T, Guid?> getId, Action<T, string> setName, CancellationToken cancellationToken)
        {
            await ClientExtensions.FillStringProperties(async ids => await GetNames(client, ids, cancellationToken), items, getId, setName);
        }

        /// <summary>
        /// Same as the single-id overload, for items that carry two device ids, each with its own
        /// setter, all resolved through one lookup delegate.
        /// </summary>
        public static async Task FillNames<T>(this IDeviceClient client, T[] items, Func<T, Guid?> getId1,
            Func<T, Guid?> getId2, Action<T, string> setName1,
            Action<T, string> setName2, CancellationToken cancellationToken)
        {
            await ClientExtensions.FillStringProperties(async ids => await GetNames(client, ids, cancellationToken), items, getId1, getId2, setName1, setName2);
        }

        public static async Task FillNamesWithGroups<T>(this IDeviceClient client, T[] items, Func<T, Guid?> getId, Action<T, string> setName, Action<T, string> setGroupName, CancellationToken cancellationToken)
        {
            // Nulls are skipped and ids are deduplicated, so items with ids [A, A, null, B] send
            // [A, B] in a single request.
            var ids = items.Select(getId).Where(x => x != null).Select(x => x.Value).Distinct().ToArray();
            var devicesWithGroups = await client.GetNamesWithGroups(ids, cancellationToken);

            // Items whose id has no returned entry, including items with null ids, are left
            // unchanged, and each returned device rescans every item.
            foreach (var deviceWithGroups in devicesWithGroups)
            {
                foreach (var item in items.Where(x => getId(x) == deviceWithGroups.Id))
                {
                    setName(item, deviceWithGroups.Name);
                    setGroupName(item, deviceWithGroups.GroupName);
                }
            }
        }

        /// <summary>
        /// Passes null as the middle argument of the client's three-argument GetNames; the
        /// single-device cached name lookup below goes through this overload.
        /// </summary>
        public static async Task<ObjectIdWithName[]> GetNames(this IDeviceClient client, Guid[] ids, CancellationToken cancellationToken)
        {
            return await client.GetNames(ids, null, cancellationToken);
        }

        #region Cached

        public static async Task<QueryList<DeviceVariableDto>> GetDeviceVariablesCached(this CachedCall<IDeviceClient> client, Guid deviceId, string pluginName, string name, CancellationToken cancellationToken)
        {
            // The key joins device id, plugin name and variable name, so each combination gets its
            // own entry, and a null plugin or name leaves an empty segment; unlike the other keys,
            // this one is not built by GetKey.
            return await client.Call(async x => await x.GetDeviceVariables(deviceId, pluginName, name, cancellationToken), $"GetDeviceVariables_{deviceId}_{pluginName}_{name}", 10);
        }

        public static async Task<string> GetDeviceVariableValueCached(this CachedCall<IDeviceClient> client, Guid deviceId, string pluginName, string name, CancellationToken cancellationToken)
        {
            var deviceVariables = await client.GetDeviceVariablesCached(deviceId, pluginName, name, cancellationToken);
            return GetVariableString(deviceVariables);
        }

        public static async Task<T> GetDeviceVariableJsonValueCached<T>(this CachedCall<IDeviceClient> client, Guid deviceId, string pluginName, string name, CancellationToken cancellationToken)
        {
            var deviceVariables = await client.GetDeviceVariablesCached(deviceId, pluginName, name, cancellationToken);
            var jsonString = GetVariableString(deviceVariables);
            // No variable, no value or an empty string gives default(T) without attempting
            // deserialization.
            if (string.IsNullOrEmpty(jsonString))
            {
                return default(T);
            }
            try
            {
                // Web options use camelCase and match property names case-insensitively; the
                // cached list holds the raw string, so each call deserializes a new object.
                return JsonSerializer.Deserialize<T>(jsonString, JsonSerializerOptions.Web);
            }
            catch (Exception ex)
            {
                // Any deserialization error is rethrown with the variable name, keeping the
                // original as the inner exception.
                throw new InvalidOperationException($"Can't deserialize variable '{name}'. Message: {ex.Message}", ex);
            }
        }

        #endregion

        public static async Task<string> GetDeviceVariableValue(this IDeviceClient client, Guid deviceId, string pluginName, string name, CancellationToken cancellationToken)
        {
            // Same extraction as the cached variant, but it calls the client every time.
            var deviceVariables = await client.GetDeviceVariables(deviceId, pluginName, name, cancellationToken);
            return GetVariableString(deviceVariables);
        }

        public static async Task<DeviceStatus> GetDeviceStatusCached(this CachedCall<IDeviceClient> client, Guid deviceId, CancellationToken cancellationToken)
        {
            return (await client.Call(
                async x =>
                {
                    var stats = await x.GetDevicesStatuses(new[] { deviceId }, cancellationToken);
                    // A device missing from the reply, or one whose entry is null, reads as
                    // Offline, and that fallback is handed to Call under the key like a real
                    // status.
                    return stats.FirstOrDefault(s => s.Id == deviceId)?.Status ?? DeviceStatus.Offline;
                }, GetKey("GetDevicesStatuses", deviceId), 10));
        }

        public static async Task<DeviceInfoDto> GetDeviceInfoCached(this CachedCall<IDeviceClient> client, Guid deviceId, CancellationToken cancellationToken)
        {
            // Passes 86400 as the last Call argument, where status and variable lookups pass 10;
            // ResetGetDeviceInfo clears this key.
            return await client.Call(async x => await x.GetDeviceInfo(deviceId, cancellationToken), GetKey("GetDeviceInfo", deviceId), 86400);
        }

        public static async Task<ObjectIdWithName> GetNameCached(this CachedCall<IDeviceClient> client, Guid deviceId, CancellationToken cancellationToken)
        {
            return await client.Call(async x =>
            {
                var names = await x.GetNames(new[] { deviceId }, cancellationToken);
                // Yields default when the reply lacks this id, and that result goes to Call under
                // the same key.
                return names.FirstOrDefault(n => n.Id == deviceId);
            }, GetKey("GetNames", deviceId), 86400);
        }

        /// <summary>
        /// Must build the key exactly as GetNameCached does, or the reset misses the entry.
        /// </summary>
        public static void ResetGetName(this CachedCall<IDeviceClient> client, Guid deviceId)
        {
            client.Reset(GetKey("GetNames", deviceId));
        }

        public static async Task<DeviceNameWithGroupDto> GetNameWithGroupCached(this CachedCall<IDeviceClient> client, Guid deviceId, CancellationToken cancellationToken)
        {
            return await client.Call(async x =>
            {
                var names = await x.GetNamesWithGroups(new[] { deviceId }, cancellationToken);
                return names.FirstOrDefault(n => n.Id == deviceId);
            }, GetKey("GetNamesWithGroups", deviceId), 86400);
        }

        public static void ResetGetNameWithGroup(this CachedCall<IDeviceClient> client, Guid deviceId)
        {
            // Pairs with GetNameWithGroupCached through the shared GetNamesWithGroups key.
            client.Reset(GetKey("GetNamesWithGroups", deviceId));
        }

        public static void ResetGetDeviceInfo(this CachedCall<IDeviceClient> client, Guid deviceId)
        {
            client.Reset(GetKey("GetDeviceInfo", deviceId));
        }

        private static string GetKey(string functionName, Guid deviceId)
        {
            // Joins the function name and device id with an underscore, for example GetNames_
            // followed by the Guid text.
            return $"{functionName}_{deviceId}";
        }
        private static string GetVariableString(QueryList<DeviceVariableDto> deviceVariableDto)
        {
            // Returns the first value of the first variable as a string, or null when there are no
            // items, Values is null or empty, or the value itself is null; later variables and
            // values are ignored.
            if (deviceVariableDto.Items.Any())
            {
                var deviceVariable = deviceVariableDto.Items.First();
                if (deviceVariable.Values != null)
                {
                    if (deviceVariable.Values.Any())
                    {
                        var firstItem = deviceVariable.Values.First();
                        return firstItem.Value?.ToString();
                    }
                }
            }
            return null;
        }
    }
}
