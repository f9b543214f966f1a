/*
 * Periodically refreshes device variables of the DataSource type by calling the HTTP endpoints
 * configured in their per-language values and turning the JSON replies into child string
 * variables. Start launches a background loop that waits 5 seconds, then runs ProcessVariables
 * about once a second until Shutdown cancels the shared token. Each pass parses a variable's
 * configuration per language and throttles calls through two schedule dictionaries. It then
 * fetches and parses each response and merges the results into a working copy of the device
 * variable list. The whole list is handed to the device info manager only when some child changed.
 */
using System.Globalization;
using System.Net.Http;
using System.Text.Json;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using Flurl.Http;
using Newtonsoft.Json.Linq;
using GalraNo.Common.Extensions;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using NLog;
using HttpMethod = RALDATIA.Agent.Shared.Enums.HttpMethod;

#pragma warning disable CS4014

namespace RALDATIA.Agent.Services;

public class ProcessDataSourceVariablesService
{
    private readonly IDeviceInfoProvider _deviceInfoProvider;
    private readonly IDeviceInfoManager _deviceInfoManager;
    /// <summary>
    /// Its token drives the background loop and is also passed to every HTTP request in
    /// CallExternalApi.
    /// </summary>
    private readonly CancellationTokenSource _cancellationTokenSource = new();
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// A variable gets an entry here only when it was found to have no usable configuration, which
    /// postpones it by one day; it is keyed by the DeviceVariable itself.
    /// </summary>
    private readonly Dictionary<DeviceVariable, DateTime> _variableNextProcessDateTime = new();
    /// <summary>
    /// Earliest next fetch per GetDataSourceKey key (variable id plus language), set from the
    /// source's RefreshTimeSec just before each request.
    /// </summary>
    private readonly Dictionary<string, DateTime> _dataSourceNextProcessDateTime = new();
    private readonly FlurlClient _httpClient = new();

    public ProcessDataSourceVariablesService(IDeviceInfoProvider deviceInfoProvider, IDeviceInfoManager deviceInfoManager)
    {
        _deviceInfoProvider = deviceInfoProvider;
        _deviceInfoManager = deviceInfoManager;
    }

    public void Start()
    {
        // The returned task is not awaited, so Start returns at once while the loop runs on the
        // thread pool.
        Task.Run(() => ProcessThread(_cancellationTokenSource.Token));
    }

    public void Shutdown()
    {
        _cancellationTokenSource.Cancel();
        _cancellationTokenSource.Dispose();
    }

    private async Task ProcessThread(CancellationToken cancellationToken)
    {
        // Waits 5,000 ms with the loop's token before the first pass.
        await RALDATIA.Common.Extensions.TaskExtensions.DelayWithTry(5_000, cancellationToken);

        while (true)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                break;
            }

            // The loop ignores the bool result; ProcessVariables is public so a caller can also
            // run a pass directly and use it.
            await ProcessVariables();

            await RALDATIA.Common.Extensions.TaskExtensions.DelayWithTry(1_000, cancellationToken);
        }
    }

    /// <summary>
    /// Clearing both schedules makes the next pass re-read every DataSource variable and fetch
    /// every language immediately, including variables postponed for a day as unconfigured.
    /// </summary>
    public void ResetNextProcessDateTime()
    {
        _variableNextProcessDateTime.Clear();
        _dataSourceNextProcessDateTime.Clear();
    }

    /// <summary>
    /// Runs one refresh pass and returns true only when at least one child variable was added,
    /// replaced or removed. It returns false at once when there are no DataSource variables.
    /// </summary>
    public async Task<bool> ProcessVariables()
    {
        var dataSourceVariables = _deviceInfoProvider
                                  .DeviceVariables
                                  .Where(x => x.Type == DeviceVariableType.DataSource)
                                  .ToArray();
        if (!dataSourceVariables.Any())
        {
            return false;
        }

        var variablesWereUpdated = false;
        // UpdateVariables edits this working copy in place across all sources in the pass, so a
        // second language of the same variable merges into the child created or cloned for the
        // first.
        var existingVariables = _deviceInfoProvider.DeviceVariables.ToList();

        foreach (var variable in dataSourceVariables)
        {
            // Until the time stored for a postponed variable has passed, the whole variable, all
            // languages included, is skipped.
            if (_variableNextProcessDateTime.TryGetValue(variable, out DateTime nextProcessDateTime))
            {
                if (nextProcessDateTime > DateTime.Now)
                {
                    continue;
                }
            }

            var dataSourceParameters = ParseAndValidateVariable(variable);
            if (dataSourceParameters.Length == 0)
            {
                _logger.Warn($"DataSource variable '{variable.Name}' is not configured.");
                // The one-day postponement can be lifted earlier by ResetNextProcessDateTime.
                _variableNextProcessDateTime[variable] = DateTime.Now.Add(TimeSpan.FromDays(1));
                continue;
            }

            foreach (var deviceVariableDataSourceDataDto in dataSourceParameters)
            {
                var dataSourceKey = GetDataSourceKey(variable, deviceVariableDataSourceDataDto);

                // Per-language throttle: each language of a variable has its own schedule, so
                // languages with different RefreshTimeSec values are fetched independently.
                if (_dataSourceNextProcessDateTime.TryGetValue(dataSourceKey, out DateTime dataSourceNextProcessDateTime))
                {
                    if (dataSourceNextProcessDateTime > DateTime.Now)
                    {
                        continue;
                    }
                }

                var dataSource = deviceVariableDataSourceDataDto.Data;
                // The next time is recorded before the call, so a failed or empty response still
                // waits the full interval. For example, RefreshTimeSec 60 means at most one fetch
                // a minute, while 0 allows one every pass, about once a second.
                _dataSourceNextProcessDateTime[dataSourceKey] = DateTime.Now.Add(TimeSpan.FromSeconds(dataSource.RefreshTimeSec));

                _logger.Trace($"Variable '{variable.Name}': ask value for '{deviceVariableDataSourceDataDto.Language}' language. Source is '{dataSource.Url}'");

                var response = await CallExternalApi(dataSource.Url, dataSource.HttpMethod, dataSource.Headers, _cancellationTokenSource.Token);
                // A null body from a failed call, or an empty one, skips parsing and leaves the
                // existing children untouched.
                if (string.IsNullOrEmpty(response))
                {
                    continue;
                }

                var receivedVariables = ParseResponse(response, dataSource.ResponseSchema, deviceVariableDataSourceDataDto.Language);

                var updateResult = false;
                // With no parsed items (invalid JSON or an empty schema) UpdateVariables is not
                // called, so old children are not removed either.
                if (receivedVariables.Length > 0)
                {
                    updateResult = UpdateVariables(variable.Id, receivedVariables, existingVariables);
                    if (updateResult)
                    {
                        _logger.Trace($"Variable '{variable.Name}': value for '{deviceVariableDataSourceDataDto.Language}' language is changed.");
                    }
                }

                // Accumulated over all sources so the manager is called at most once per pass.
                variablesWereUpdated |= updateResult;
            }
        }

        if (variablesWereUpdated)
        {
            // The list holds every device variable, including the generated children, and replaces
            // the manager's set in one call.
            _deviceInfoManager.UpdateDeviceVariablesWithGeneratedVariables(existingVariables.ToArray());
        }

        return variablesWereUpdated;
    }

    /// <summary>
    /// Turns a JSON body into one String-type variable per schema item, each with a single value
    /// under the given language. A missing path or a non-scalar token still yields a variable, with
    /// a null value. A body that is not valid JSON yields none.
    /// </summary>
    private DeviceVariable[] ParseResponse(string response, ResponseSchemaItem[] items, string language)
    {
        var retValue = new List<DeviceVariable>();

        JToken jsonDocument;
        try
        {
            jsonDocument = JToken.Parse(response);
        }
        catch (Exception e)
        {
            _logger.Error(e, $"Error parse response. Exception: {e.Message}");
            return retValue.ToArray();
        }

        foreach (var responseSchemaItem in items.EmptyIfNull())
        {
            var label = GetJTokenFromJObject(jsonDocument, responseSchemaItem.Path) as JValue;
            // OutputFormat is applied with the invariant culture; for example a number 3.5 with
            // format "F2" becomes "3.50" whatever the device locale.
            var value = label?.ToString(responseSchemaItem.OutputFormat, CultureInfo.InvariantCulture);

            retValue.Add(new DeviceVariable
            {
                Name = responseSchemaItem.VariableName,
                Type = DeviceVariableType.String,
                Values = new Dictionary<string, object>
                    {
                        { language, value }
                    }
            });
        }

        return retValue.ToArray();
    }

    /// <summary>
    /// Reconciles the children of variableId in existingVariables with receivedVariables, matched
    /// by Name. Returns true when anything was added, replaced or removed.
    /// </summary>
    private bool UpdateVariables(Guid variableId, DeviceVariable[] receivedVariables, List<DeviceVariable> existingVariables)
    {
        var changed = false;

        var allVariablesWithParentVariableId = existingVariables.Where(x => x.ParentId == variableId).ToArray();
        foreach (var receivedVariable in receivedVariables)
        {
            // Items from ParseResponse have no parent; setting it here makes them found as
            // children of this variable on later passes.
            receivedVariable.ParentId = variableId;

            var existingVariableWithTheSameNameId = allVariablesWithParentVariableId.FirstOrDefault(x => x.Name == receivedVariable.Name);

            if (existingVariableWithTheSameNameId != null)
            {
                // The merge writes into the clone, and the clone takes the existing entry's place
                // in the list only when MergeValuesIfDifferent reports a change.
                var clone = existingVariableWithTheSameNameId.Clone();
                var result = MergeValuesIfDifferent(receivedVariable.Values, clone.Values);

                if (result)
                {
                    existingVariables.Remove(existingVariableWithTheSameNameId);
                    existingVariables.Add(clone);

                    changed = true;
                }
            }
            else
            {
                changed = true;
                existingVariables.Add(receivedVariable);
            }
        }

        // Children whose names are absent from this response are dropped. For example, with
        // existing A and B and received A and C, A is merged, C is added and B is removed.
        var notContainedDeviceVariables = allVariablesWithParentVariableId.Where(x => receivedVariables.All(rv => rv.Name != x.Name)).ToArray();
        changed = changed || notContainedDeviceVariables.Any();
        notContainedDeviceVariables.ForEach(x => existingVariables.Remove(x));

        return changed;
    }

    /// <summary>
    /// Copies every source entry into targetDict, overwriting differing values and adding missing
    /// keys; keys found only in targetDict, such as other languages, are kept. Values are compared
    /// with object Equals, so "12" against "12" is left alone while "12" against "13" is
    /// overwritten. Returns true if anything was written.
    /// </summary>
    private bool MergeValuesIfDifferent(IDictionary<string, object> sourceDict, IDictionary<string, object> targetDict)
    {
        // The same dictionary instance has nothing to copy.
        if (sourceDict == targetDict)
            return false;

        var changed = false;

        // Проверяем каждый ключ в sourceDict
        foreach (var key in sourceDict.Keys)
        {
            if (targetDict.ContainsKey(key))
            {
                // Если данные в ключе targetDict отличаются, обновляем значение в targetDict
                if (!Equals(targetDict[key], sourceDict[key]))
                {
                    targetDict[key] = sourceDict[key];
                    changed = true;
                }
            }
            else
            {
                // Если ключ отсутствует в targetDict, добавляем его
                targetDict.Add(key, sourceDict[key]);
                changed = true;
            }
        }

        return changed;
    }

    /// <summary>
    /// Sends a GET when httpMethod is Get and otherwise a POST with no body, with configured
    /// headers replacing any of the same name, and returns the body as a string. Any exception from
    /// the request, cancellation included, is logged and null is returned.
    /// </summary>
    private async Task<string> CallExternalApi(string url, HttpMethod httpMethod, Dictionary<string, string>? headers, CancellationToken cancellationToken)
    {
        var request = _httpClient.Request(url);
        foreach (var header in headers.EmptyIfNull())
        {
            request.Headers.AddOrReplace(header.Key, header.Value);
        }

        try
        {
            // NOTE: withhout ResponseContentRead we have to manually call:
            // await response.ResponseMessage.Content.ReadAsStringAsync(); to read the response content
            // see https://github.com/tmenier/Flurl/issues/469#issuecomment-838300459
            var response = httpMethod == HttpMethod.Get
                ? await request.GetAsync(HttpCompletionOption.ResponseContentRead, cancellationToken)
                : await request.PostAsync(null, HttpCompletionOption.ResponseContentRead, cancellationToken);

            return await response.GetStringAsync();
        }
        catch (Exception e)
        {
            _logger.Error(e, $"Error call external api '{url}'. Exception: {e.Message}");
        }

        return null;
    }

    /// <summary>
    /// Each language key of the variable holds a JSON configuration string, which is deserialized
    /// with System.Text.Json; only entries with a non-empty Url are kept. Empty values and missing
    /// Urls are skipped silently, and unparsable JSON is skipped after a log entry. An empty result
    /// therefore means no language is usable.
    /// </summary>
    private DeviceVariableDataSourceDataDto[] ParseAndValidateVariable(DeviceVariable variable)
    {
        var retValue = new List<DeviceVariableDataSourceDataDto>();
        var languages = variable.Values.Keys;
        foreach (var language in languages)
        {
            var dataSourceValue = variable.Values[language]?.ToString() ?? string.Empty;
            if (string.IsNullOrEmpty(dataSourceValue))
            {
                continue;
            }

            try
            {
                var deviceVariableDataSourceData = JsonSerializer.Deserialize<DeviceVariableDataSourceData>(dataSourceValue);
                if (string.IsNullOrEmpty(deviceVariableDataSourceData.Url))
                {
                    continue;
                }

                retValue.Add(new DeviceVariableDataSourceDataDto
                {
                    Data = deviceVariableDataSourceData,
                    Language = language
                });
            }
            catch (Exception e)
            {
                _logger.Error($"Error parse value '{dataSourceValue}' of variable '{variable.Name}' configuration. Exception: {e.Message}");
            }
        }

        return retValue.ToArray();
    }

    /// <summary>
    /// Resolves path with Json.NET SelectToken (for example "data.temp" or "items[0].name").
    /// Returns null, after logging, when nothing matches or SelectToken throws, for instance
    /// because the path matches more than one token.
    /// </summary>
    private JToken GetJTokenFromJObject(JToken jsonDocument, string path)
    {
        JToken resultNode = null;

        try
        {
            resultNode = jsonDocument.SelectToken(path);
            if (resultNode == null)
            {
                _logger.Warn($"'{path}' path not found in respose.");
            }
        }
        catch (Exception e)
        {
            _logger.Error($"'{path}' path not found in response. Exception: {e.Message}");
        }

        return resultNode;
    }

    /// <summary>
    /// For an id ending in ...9f and language "en", the key is "...9f_en", so each language of a
    /// variable is scheduled separately.
    /// </summary>
    internal static string GetDataSourceKey(DeviceVariable variable, DeviceVariableDataSourceDataDto deviceVariableDataSourceDataDto)
    {
        return $"{variable.Id}_{deviceVariableDataSourceDataDto.Language}";
    }
}
