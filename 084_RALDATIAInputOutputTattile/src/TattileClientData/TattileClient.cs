/*
 * Calls the camera's HTTP API with a session token. Login sends the user name and password as
 * Basic authorization to "security/login" and keeps the trimmed response body as the token, which
 * later requests carry in the x-user-token header. Send logs in lazily when no token is held. On a
 * 401 or 403 reply, it logs in again and repeats the request once. Plain-text replies are stripped
 * of surrounding quotes, spaces and line breaks. The client takes ownership of the given
 * HttpClient and disposes it together with its login lock.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using GalraNo.Common.Client.Extensions;

namespace RALDATIA.InputOutput.Tattile.TattileClientData
{
    /// <summary>
    /// Minimal client for the camera Web API.
    /// </summary>
    public class TattileClient : IDisposable
    {
        // The camera adds quotes and line terminators around plain text responses.
        private static readonly char[] ResponseTrimChars = ['"', ' ', '\r', '\n'];

        /// <summary>
        /// These are the relay states the camera reports and accepts; callers compare against
        /// StatusClosed case-insensitively.
        /// </summary>
        public const string StatusOpened = "opened";
        public const string StatusClosed = "closed";

        private const string TokenHeader = "x-user-token";
        private const string InputStatusHigh = "high";

        private readonly HttpClient _httpClient;
        /// <summary>
        /// Base64 of "user:password" in UTF-8, the HTTP Basic credential form, computed once.
        /// </summary>
        private readonly string _encodedCredentials;
        /// <summary>
        /// Null until the first login succeeds; Send checks it to decide whether to log in first.
        /// </summary>
        private string? _token;
        /// <summary>
        /// Allows only one login at a time; callers that found no token still each log in, in turn,
        /// once the lock is free.
        /// </summary>
        private readonly SemaphoreSlim _loginLock = new(1, 1);

        /// <param name="httpClient">Must have BaseAddress pointing to the .../api/v1/ root.</param>
        public TattileClient(HttpClient httpClient, string userName, string password)
        {
            _httpClient = httpClient;
            _encodedCredentials =
                Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password));
        }

        /// <summary>
        /// Also disposes the HttpClient given to the constructor, and through it its handler, so
        /// that HttpClient cannot be used afterwards.
        /// </summary>
        public void Dispose()
        {
            _httpClient.Dispose();
            _loginLock.Dispose();
        }

        public async Task Login(CancellationToken cancellationToken)
        {
            // The cancellation token also limits the wait for the lock.
            await _loginLock.WaitAsync(cancellationToken);
            try
            {
                using HttpRequestMessage request = new(HttpMethod.Get, "security/login");
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", _encodedCredentials);

                using HttpResponseMessage response = await _httpClient.SendAsync(request, cancellationToken);
                await response.EnsureSuccessStatusCodeReadContent();
                string token = await response.Content.ReadAsStringAsync(cancellationToken);
                // Trimming quotes and line breaks leaves the bare token for the header value.
                _token = token.Trim(ResponseTrimChars);
            }
            finally
            {
                _loginLock.Release();
            }
        }

        public async Task<DeviceDescriptionResponse> GetDeviceDescription(CancellationToken cancellationToken)
        {
            return await Send<DeviceDescriptionResponse>(HttpMethod.Get, "system/device-description", null,
                cancellationToken);
        }

        public async Task<RelayOutputDto[]> GetRelayOutputs(CancellationToken cancellationToken)
        {
            return await Send<RelayOutputDto[]>(HttpMethod.Get, "system/relay-output", null,
                cancellationToken);
        }

        /// <returns>"opened" or "closed" state of the relay.</returns>
        public async Task<string?> GetRelayOutput(byte channel, CancellationToken cancellationToken)
        {
            // Trimming here lets a quoted value with a trailing line break still match
            // StatusClosed.
            string? status = await Send<string>(HttpMethod.Get, $"system/relay-output/{channel}", null,
                cancellationToken);
            return status?.Trim(ResponseTrimChars);
        }

        /// <summary>
        /// Changes the relay state to the opposite one.
        /// </summary>
        public async Task ToggleRelayOutput(byte channel, CancellationToken cancellationToken)
        {
            // Sends no JSON body; SendOnce gives the POST empty content.
            await Send<object>(HttpMethod.Post, $"system/relay-output/{channel}/toggle", null,
                cancellationToken);
        }

        /// <summary>
        /// Sets the relay to a state for the given period. The relay returns to the
        /// opposite state when the period ends.
        /// </summary>
        /// <param name="durationMs">The state duration in milliseconds.</param>
        /// <param name="delayMs">The delay before applying the state in milliseconds.</param>
        public async Task SetRelayOutput(byte channel, bool closed, int durationMs, int delayMs,
            CancellationToken cancellationToken)
        {
            // true maps to "closed" and false to "opened". The object is serialized as JSON with
            // the default options from HttpClientExtensions.
            SetRelayOutputRequest request = new()
            {
                Status = closed ? StatusClosed : StatusOpened,
                Duration = durationMs,
                Delay = delayMs
            };
            await Send<object>(HttpMethod.Post, $"system/relay-output/{channel}", request,
                cancellationToken);
        }

        public async Task<DigitalInputDto[]> GetDigitalInputs(CancellationToken cancellationToken)
        {
            return await Send<DigitalInputDto[]>(HttpMethod.Get, "system/digital-input", null,
                cancellationToken);
        }

        /// <returns>True when the input level is "high".</returns>
        public async Task<bool> GetDigitalInput(byte channel, CancellationToken cancellationToken)
        {
            string? status = await Send<string>(HttpMethod.Get, $"system/digital-input/{channel}", null,
                cancellationToken);
            // Any other reply, including null, reads as false.
            return string.Equals(status?.Trim(ResponseTrimChars), InputStatusHigh,
                StringComparison.OrdinalIgnoreCase);
        }

        private async Task<T?> Send<T>(HttpMethod method, string url, object? body,
            CancellationToken cancellationToken)
        {
            if (_token == null)
            {
                await Login(cancellationToken);
            }

            HttpResponseMessage response = await SendOnce(method, url, body, cancellationToken);
            // Retries only once: the first response is disposed before the new login, and the
            // second response is passed on whatever its status.
            if (response.StatusCode is HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden)
            {
                // Log in again and retry once.
                response.Dispose();
                await Login(cancellationToken);
                response = await SendOnce(method, url, body, cancellationToken);
            }

            return await response.CastResponse<T>(url);
        }

        private async Task<HttpResponseMessage> SendOnce(HttpMethod method, string url, object? body,
            CancellationToken cancellationToken)
        {
            using HttpRequestMessage request = new(method, url);

            // _token is read for each request, so a retry after a new login carries the new token.
            request.Headers.Add(TokenHeader, _token);
            if (body != null)
            {
                string json = JsonSerializer.Serialize(body, HttpClientExtensions.GetDefaultJsonOptions());
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }
            else if (method == HttpMethod.Post)
            {
                // A POST without a body still gets empty content, so it is sent with a zero-length
                // body.
                request.Content = new StringContent(string.Empty);
            }

            // The request message is disposed when this method returns, while the response goes to
            // the caller.
            return await _httpClient.SendAsync(request, cancellationToken);
        }
    }

    /// <summary>
    /// JsonPropertyName maps each property to the camera's kebab-case JSON key.
    /// </summary>
    public class DeviceDescriptionResponse
    {
        [JsonPropertyName("device-description")]
        public string? DeviceDescription { get; set; }

        [JsonPropertyName("device-family")]
        public string? DeviceFamily { get; set; }

        [JsonPropertyName("part-number")]
        public string? PartNumber { get; set; }

        [JsonPropertyName("mac-address")]
        public string? MacAddress { get; set; }

        [JsonPropertyName("serial-number")]
        public string? SerialNumber { get; set; }

        [JsonPropertyName("firmware-version")]
        public string? FirmwareVersion { get; set; }
    }

    /// <summary>
    /// Element type returned by GetRelayOutputs.
    /// </summary>
    public class RelayOutputDto
    {
        public int Id { get; set; }
        public string? Status { get; set; }
    }

    /// <summary>
    /// Element type returned by GetDigitalInputs.
    /// </summary>
    public class DigitalInputDto
    {
        public int Id { get; set; }

        public string? Status { get; set; }
    }

    /// <summary>
    /// Body posted by SetRelayOutput; Status holds StatusOpened or StatusClosed.
    /// </summary>
    public class SetRelayOutputRequest
    {
        public string? Status { get; set; }

        /// <summary>The state duration in milliseconds.</summary>
        public int Duration { get; set; }

        /// <summary>The delay before applying the state in milliseconds.</summary>
        public int Delay { get; set; }
    }
}
