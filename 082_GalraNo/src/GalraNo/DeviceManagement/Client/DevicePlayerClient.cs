/*
 * Fetches a device configuration with one GET on devices/configuration through the injected
 * HttpClient, keeping no state beyond that client.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Client.Extensions;
using GalraNo.DeviceManagement.Abstractions.Clients;
using GalraNo.DeviceManagement.Abstractions.Models;

namespace GalraNo.DeviceManagement.Client;

public class DevicePlayerClient : IDevicePlayerClient
{
    private static readonly string DevicesController = "devices";

    private readonly HttpClient _httpClient;

    public DevicePlayerClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<DeviceConfigurationDto> GetConfiguration(CancellationToken cancellationToken)
    {
        // The request names no device; the same fixed path is used on every call.
        return await _httpClient.Get<DeviceConfigurationDto>($"{DevicesController}/configuration", cancellationToken);
    }
}
