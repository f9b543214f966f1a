/*
 * Acts as a reverse proxy for requests under /api/platform. The first path segment after the
 * prefix names a platform service, and the request is forwarded to the address the injected client
 * builds, with the device access token as authorization. Requests outside the prefix go to the
 * next middleware untouched. Before forwarding, the proxy must be enabled, the service must pass
 * the allowlist and a token must exist; each failed check ends the request with a plain-text
 * error. Headers are filtered in both directions, and the response body is streamed back as it
 * arrives.
 */
using RALDATIA.Agent.GalraNoClient.Interfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.Net.Http.Headers;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Services.Middlewares
{
    public class PlatformProxyMiddleware
    {
        public const string PathPrefix = "/api/platform";

        private readonly RequestDelegate _next;
        private readonly IPlatformProxyClient _client;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private static readonly HashSet<string> HopByHopHeaders = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            HeaderNames.Connection,
            HeaderNames.KeepAlive,
            HeaderNames.ProxyAuthenticate,
            HeaderNames.ProxyAuthorization,
            HeaderNames.TE,
            HeaderNames.Trailer,
            HeaderNames.TransferEncoding,
            HeaderNames.Upgrade
        };

        private static readonly HashSet<string> NotForwardedRequestHeaders = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            HeaderNames.Host,
            HeaderNames.Authorization,
            HeaderNames.Cookie,
            HeaderNames.Origin,
            HeaderNames.Referer,
            HeaderNames.AcceptEncoding
        };

        public PlatformProxyMiddleware(RequestDelegate next, IPlatformProxyClient client)
        {
            _next = next;
            _client = client;
        }

        public async Task Invoke(HttpContext context)
        {
            if (context is null)
                return;

            // rest is what follows the prefix, matched ignoring case: "/api/platform/Telemetry/x"
            // gives rest "/Telemetry/x".
            if (!context.Request.Path.StartsWithSegments(PathPrefix, StringComparison.OrdinalIgnoreCase, out PathString rest))
            {
                await _next.Invoke(context);
                return;
            }

            // Checks run in this order: enabled, allowed service, then access token; the first one
            // that fails sets the status.
            if (!_client.IsEnabled)
            {
                await Fail(context, HttpStatusCode.ServiceUnavailable, "Platform proxy is disabled.");
                return;
            }

            string path = rest.Value ?? string.Empty;
            if (!IsAllowed(path, out string service))
            {
                Logger.Warn($"Platform proxy blocked a call to '{service}'. Allowed: {string.Join(", ", _client.AllowedPrefixes)}.");
                await Fail(context, HttpStatusCode.NotFound, $"'{service}' is not a proxied platform service.");
                return;
            }

            if (string.IsNullOrEmpty(_client.AccessToken))
            {
                await Fail(context, HttpStatusCode.ServiceUnavailable, "The device has no access token yet.");
                return;
            }

            await Forward(context, path);
        }

        private async Task Forward(HttpContext context, string path)
        {
            // QueryString.Value keeps its leading "?", and an empty query is passed as an empty
            // string.
            Uri target = _client.BuildTargetUri(path, context.Request.QueryString.Value ?? string.Empty);

            try
            {
                using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(context.RequestAborted))
                {
                    // HeadersTimeout limits only the wait for response headers; linking with
                    // RequestAborted also cancels the call when the client disconnects.
                    timeout.CancelAfter(_client.HeadersTimeout);

                    using (var message = new HttpRequestMessage(new HttpMethod(context.Request.Method), target))
                    {
                        if (HasBody(context.Request))
                        {
                            // The incoming body stream is handed over as it is, without buffering.
                            message.Content = new StreamContent(context.Request.Body);
                        }

                        // Headers are copied after Content is set so that content headers such as
                        // Content-Type have somewhere to land. The incoming Authorization header
                        // is never copied; the device token under the Device scheme takes its
                        // place.
                        CopyRequestHeaders(context.Request, message);
                        message.Headers.Authorization = new AuthenticationHeaderValue("Device", _client.AccessToken);

                        // ResponseHeadersRead makes SendAsync return once headers arrive and
                        // leaves the body unread, so it can be streamed.
                        using (HttpResponseMessage response = await _client.HttpClient.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, timeout.Token))
                        {
                            // Headers are in. The body may take as long as it needs - a download is the proof - so the
                            // deadline no longer applies.
                            timeout.CancelAfter(Timeout.InfiniteTimeSpan);

                            context.Response.StatusCode = (int)response.StatusCode;
                            CopyResponseHeaders(response, context.Response);
                            // The body copy can be cancelled only by a client abort, not by the
                            // header deadline.
                            await response.Content.CopyToAsync(context.Response.Body, context.RequestAborted);
                        }
                    }
                }
            }
            catch (OperationCanceledException) when (context.RequestAborted.IsCancellationRequested)
            {
                // The client walked away - a deliberate abort, not a fault to report.
            }
            catch (OperationCanceledException)
            {
                // Any other cancellation comes from the header deadline, so it is reported as 504.
                Logger.Warn($"Platform proxy timed out on '{target}'.");
                await Fail(context, HttpStatusCode.GatewayTimeout, "The platform did not answer in time.");
            }
            catch (HttpRequestException ex)
            {
                Logger.Warn(ex, $"Platform proxy could not reach '{target}'.");
                // Network failures become 502; if the response has already started, Fail writes
                // nothing.
                await Fail(context, HttpStatusCode.BadGateway, "The platform could not be reached.");
            }
        }

        private bool IsAllowed(string path, out string service)
        {
            // "/Telemetry/a/b" yields service "Telemetry"; "/" or an empty path yields an empty
            // service, which is refused.
            service = path.Split('/', StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;

            // The first segment picks the service; after that it's only the service's own path. Refusing '..' walks keeps the
            // allowlist meaning what it says - '/ngapi/NGWebApp/../Telemetry' would otherwise reach Telemetry by the back door.
            if (service.Length == 0 || path.Split('/').Any(segment => segment == ".."))
            {
                return false;
            }

            // An empty AllowedPrefixes list allows every service; otherwise the whole first
            // segment must match an entry, ignoring case.
            return _client.AllowedPrefixes.Count == 0 || _client.AllowedPrefixes.Contains(service, StringComparer.OrdinalIgnoreCase);
        }

        private static bool HasBody(HttpRequest request)
        {
            // A body is assumed for every POST, PUT and PATCH even without Content-Length, and for
            // any request with a positive length or a Transfer-Encoding header.
            return request.ContentLength > 0 || request.Headers.ContainsKey(HeaderNames.TransferEncoding) || HttpMethods.IsPost(request.Method) || HttpMethods.IsPut(request.Method) || HttpMethods.IsPatch(request.Method);
        }

        private static void CopyRequestHeaders(HttpRequest request, HttpRequestMessage message)
        {
            foreach (var header in request.Headers)
            {
                if (NotForwardedRequestHeaders.Contains(header.Key) || HopByHopHeaders.Contains(header.Key))
                {
                    continue;
                }

                // Content headers are rejected by message.Headers and retried on Content; when
                // there is no content they are dropped.
                if (!message.Headers.TryAddWithoutValidation(header.Key, (IEnumerable<string>)header.Value))
                {
                    message.Content?.Headers.TryAddWithoutValidation(header.Key, (IEnumerable<string>)header.Value);
                }
            }
        }

        private static void CopyResponseHeaders(HttpResponseMessage response, HttpResponse target)
        {
            foreach (var header in response.Headers.Concat(response.Content.Headers))
            {
                if (IsNotForwardedResponseHeader(header.Key))
                {
                    continue;
                }

                // Assignment replaces any earlier value, so a name found in both collections keeps
                // the content header's values, which come second.
                target.Headers[header.Key] = header.Value.ToArray();
            }

            // Kestrel applies the framing's own rules downstream; a copied Transfer-Encoding would only confuse it.
            target.Headers.Remove(HeaderNames.TransferEncoding);
        }

        private static bool IsNotForwardedResponseHeader(string name)
        {
            // Besides hop-by-hop headers, the platform's CORS headers and Set-Cookie never reach
            // the client.
            return HopByHopHeaders.Contains(name)
                || name.StartsWith("Access-Control-", StringComparison.OrdinalIgnoreCase)
                || HeaderNames.SetCookie.Equals(name, StringComparison.OrdinalIgnoreCase);
        }

        private static async Task Fail(HttpContext context, HttpStatusCode statusCode, string reason)
        {
            // Once headers have been sent the status can no longer change, so an error after that
            // point leaves the partial response as it is.
            if (context.Response.HasStarted)
            {
                return;
            }

            context.Response.StatusCode = (int)statusCode;
            context.Response.ContentType = "text/plain";
            await context.Response.WriteAsync(reason);
        }
    }
}
