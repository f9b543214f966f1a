/*
 * Adds typed readers for device variables on IDeviceInfoProvider. They always ask for the "en"
 * value and fall back to the caller's default when the variable is missing.
 */
using System.ComponentModel;
using System.Text.Json;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using NLog;

namespace RALDATIA.Agent.Shared.Extensions;

public static class IDeviceInfoProviderExtensions
{
    private const string DefaultLang = "en";

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public static T? GetDeviceVariableValueAsJsonObject<T>(this IDeviceInfoProvider deviceInfoProvider, string name, T? defaultValue = default)
    {
        var value = deviceInfoProvider.GetDeviceVariableValueAsObject(name, DefaultLang);
        if (value == null)
        {
            return defaultValue;
        }

        // The object is serialized to JSON and deserialized again as T, a round trip that converts
        // whatever shape the provider returns; on failure the error is logged and the default
        // returned.
        var valueString = JsonSerializer.Serialize(value, JsonSerializerOptions.Web);

        try
        {
            return JsonSerializer.Deserialize<T>(valueString, JsonSerializerOptions.Web);
        }
        catch (Exception e)
        {
            Logger.Error(e, $"Error deserialize variable. Message: {e.Message}");
            return defaultValue;
        }
    }

    public static T? GetDeviceVariableValue<T>(this IDeviceInfoProvider deviceInfoProvider, string name, T? defaultValue = default)
    {
        var value = deviceInfoProvider.GetDeviceVariableValue(name, DefaultLang);
        return !string.IsNullOrEmpty(value)
            ? Convert<T>(value)
            : defaultValue;
    }

    private static T? Convert<T>(string value)
    {
        // Uses the TypeDescriptor converter for T, so for int the text "42" becomes 42; conversion
        // errors are not caught here.
        return (T?)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(value);
    }
}
