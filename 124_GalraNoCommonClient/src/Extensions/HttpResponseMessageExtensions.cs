using System.Text.Json;

namespace GalraNo.Common.Client.Extensions;

/// <summary>
/// Reads a response the way <see cref="HttpClientExtensions"/> reads its own: a non-success status throws
/// <see cref="HttpRequestException"/> with the status code, the url and the response text; for <c>T</c> =
/// <see cref="string"/> the raw response text is returned, an empty body gives default(T). The response is disposed.
/// </summary>
public static class HttpResponseMessageExtensions
{
    public static async Task<T> CastResponse<T>(this HttpResponseMessage response, string url)
    {
        using (response)
        {
            if (!response.IsSuccessStatusCode)
            {
                var content = response.Content == null ? null : await response.Content.ReadAsStringAsync();
                throw new HttpRequestException($"Request '{url}' failed with status {(int)response.StatusCode}: {content}", null, response.StatusCode);
            }

            var text = await response.Content.ReadAsStringAsync();
            if (typeof(T) == typeof(string))
            {
                return (T)(object)text;
            }

            return string.IsNullOrWhiteSpace(text) ? default : JsonSerializer.Deserialize<T>(text, HttpClientExtensions.GetJsonOptions());
        }
    }
}
