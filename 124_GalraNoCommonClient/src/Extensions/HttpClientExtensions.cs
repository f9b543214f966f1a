using System.Net;
using System.Text;
using System.Text.Json;

namespace GalraNo.Common.Client.Extensions;

/// <summary>
/// JSON calls of the GalraNo service clients. Urls are relative to the client's base address;
/// bodies go out as JSON with <see cref="GetJsonOptions"/>. A non-success status throws
/// <see cref="HttpRequestException"/> with the status code and the response text.
/// For <c>T</c> = <see cref="string"/> the raw response text is returned.
/// </summary>
public static class HttpClientExtensions
{
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    /// <summary>
    /// System.Text.Json web defaults: camelCase names out, case-insensitive names in.
    /// </summary>
    public static JsonSerializerOptions GetJsonOptions() => JsonOptions;

    /// <summary>
    /// Same options as <see cref="GetJsonOptions"/>.
    /// </summary>
    public static JsonSerializerOptions GetDefaultJsonOptions() => JsonOptions;

    public static Task<T> Get<T>(this HttpClient client, string url, CancellationToken cancellationToken = default)
        => Send<T>(client, HttpMethod.Get, url, null, null, false, cancellationToken);

    public static Task<T> Get<T>(this HttpClient client, string url, IDictionary<string, string> headers, CancellationToken cancellationToken = default)
        => Send<T>(client, HttpMethod.Get, url, null, headers, false, cancellationToken);

    /// <summary>
    /// Like <see cref="Get{T}(HttpClient, string, CancellationToken)"/>, but 404 gives default(T).
    /// </summary>
    public static Task<T> Find<T>(this HttpClient client, string url, CancellationToken cancellationToken = default)
        => Send<T>(client, HttpMethod.Get, url, null, null, true, cancellationToken);

    public static Task<T> Post<T>(this HttpClient client, string url, object body, CancellationToken cancellationToken = default)
        => Send<T>(client, HttpMethod.Post, url, body, null, false, cancellationToken);

    public static Task<T> Post<T>(this HttpClient client, string url, object body, IDictionary<string, string> headers, CancellationToken cancellationToken = default)
        => Send<T>(client, HttpMethod.Post, url, body, headers, false, cancellationToken);

    public static Task Post(this HttpClient client, string url, object body = null, CancellationToken cancellationToken = default)
        => Send<object>(client, HttpMethod.Post, url, body, null, false, cancellationToken, false);

    public static Task Put(this HttpClient client, string url, object body, CancellationToken cancellationToken = default)
        => Send<object>(client, HttpMethod.Put, url, body, null, false, cancellationToken, false);

    public static Task Delete(this HttpClient client, string url, CancellationToken cancellationToken = default)
        => Send<object>(client, HttpMethod.Delete, url, null, null, false, cancellationToken, false);

    public static Task Delete(this HttpClient client, string url, object body, CancellationToken cancellationToken = default)
        => Send<object>(client, HttpMethod.Delete, url, body, null, false, cancellationToken, false);

    /// <summary>
    /// Throws <see cref="HttpRequestException"/> with the status code and the response text when
    /// the status is not a success.
    /// </summary>
    public static async Task EnsureSuccessStatusCodeReadContent(this HttpResponseMessage response)
    {
        if (!response.IsSuccessStatusCode)
        {
            var content = response.Content == null ? null : await response.Content.ReadAsStringAsync();
            throw new HttpRequestException($"Request failed with status {(int)response.StatusCode}: {content}", null, response.StatusCode);
        }
    }

    private static async Task<T> Send<T>(HttpClient client, HttpMethod method, string url, object body,
        IDictionary<string, string> headers, bool notFoundAsDefault, CancellationToken cancellationToken, bool readResult = true)
    {
        using var request = new HttpRequestMessage(method, url);
        if (body != null)
        {
            request.Content = new StringContent(JsonSerializer.Serialize(body, body.GetType(), JsonOptions), Encoding.UTF8, "application/json");
        }

        if (headers != null)
        {
            foreach (var header in headers)
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
        }

        using var response = await client.SendAsync(request, cancellationToken);
        if (notFoundAsDefault && response.StatusCode == HttpStatusCode.NotFound)
        {
            return default;
        }

        await response.EnsureSuccessStatusCodeReadContent();
        if (!readResult)
        {
            return default;
        }

        var text = await response.Content.ReadAsStringAsync(cancellationToken);
        if (typeof(T) == typeof(string))
        {
            return (T)(object)text;
        }

        return string.IsNullOrWhiteSpace(text) ? default : JsonSerializer.Deserialize<T>(text, JsonOptions);
    }
}
