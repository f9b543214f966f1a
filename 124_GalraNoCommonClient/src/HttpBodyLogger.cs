using Microsoft.Extensions.Http.Logging;
using NLog;

namespace GalraNo.Common.Client;

/// <summary>
/// Logs each request and response of an HttpClient with their bodies (NLog, Debug level);
/// attached with <c>AddLogger&lt;HttpBodyLogger&gt;()</c>.
/// </summary>
public class HttpBodyLogger : IHttpClientAsyncLogger
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public async ValueTask<object> LogRequestStartAsync(HttpRequestMessage request, CancellationToken cancellationToken = default)
    {
        Logger.Debug($"{request.Method} {request.RequestUri} {await ReadBody(request.Content, cancellationToken)}");
        return null;
    }

    public async ValueTask LogRequestStopAsync(object context, HttpRequestMessage request, HttpResponseMessage response, TimeSpan elapsed, CancellationToken cancellationToken = default)
    {
        Logger.Debug($"{request.Method} {request.RequestUri} -> {(int)response.StatusCode} in {elapsed.TotalMilliseconds:0} ms {await ReadBody(response.Content, cancellationToken)}");
    }

    public ValueTask LogRequestFailedAsync(object context, HttpRequestMessage request, HttpResponseMessage response, Exception exception, TimeSpan elapsed, CancellationToken cancellationToken = default)
    {
        Logger.Warn(exception, $"{request.Method} {request.RequestUri} failed after {elapsed.TotalMilliseconds:0} ms");
        return ValueTask.CompletedTask;
    }

    public object LogRequestStart(HttpRequestMessage request)
        => LogRequestStartAsync(request).AsTask().GetAwaiter().GetResult();

    public void LogRequestStop(object context, HttpRequestMessage request, HttpResponseMessage response, TimeSpan elapsed)
        => LogRequestStopAsync(context, request, response, elapsed).AsTask().GetAwaiter().GetResult();

    public void LogRequestFailed(object context, HttpRequestMessage request, HttpResponseMessage response, Exception exception, TimeSpan elapsed)
        => LogRequestFailedAsync(context, request, response, exception, elapsed).AsTask().GetAwaiter().GetResult();

    private static async Task<string> ReadBody(HttpContent content, CancellationToken cancellationToken)
    {
        if (content == null)
        {
            return string.Empty;
        }

        // Buffered content can still be read by the caller afterwards.
        await content.LoadIntoBufferAsync(cancellationToken);
        return await content.ReadAsStringAsync(cancellationToken);
    }
}
