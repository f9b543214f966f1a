/*
 * Logs each request and response at trace level and, when tracing is on and the client accepts
 * JSON, XML or plain text, also logs the response body. To read that body it swaps the response
 * stream for an in-memory buffer around the rest of the pipeline. When the capture is disposed,
 * the buffered bytes are copied back to the real stream. Paths containing "download" are never
 * captured.
 */
using RALDATIA.Agent.Owin;
using RALDATIA.Common.Extensions;
using Microsoft.AspNetCore.Http;
using Microsoft.Net.Http.Headers;
using NLog;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace RALDATIA.Services.Middlewares
{
    public class LoggingMiddleware
    {
        private readonly RequestDelegate _next;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public LoggingMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        public async Task Invoke(HttpContext context)
        {
            LogRequestResponseHelper.LogTraceRequest(Logger, context.Request);

            string responseBody = "";

            // True if any Accept value is one of the three listed types as tested by In; the next
            // line turns it off when the path contains "download".
            var captureBody = context.Request.Headers[HeaderNames.Accept].Any(s => s.In("application/json", "application/xml", "text/plain"));
            captureBody &= !context.Request.Path.HasValue || !context.Request.Path.Value.Contains("download");
            // The buffer swap happens only while trace logging is on; otherwise the response
            // streams straight through with no copy.
            if (Logger.IsTraceEnabled && captureBody)
            {
                // Disposing at the end of this block puts the original body stream back and writes
                // the buffered response to it, so the body must be read inside the block.
                await using (var res = new CaptureResponseBody(context))
                {
                    await _next.Invoke(context);
                    responseBody = await res.GetBody();
                }
            }
            else
            {
                await _next.Invoke(context);
            }

            LogRequestResponseHelper.LogTraceResponse(Logger, context.Response);
            if (Logger.IsTraceEnabled && captureBody)
            {
                // A captured body is logged only when the response's own content type also begins
                // with one of the same three types.
                if (!string.IsNullOrEmpty(context.Response.ContentType))
                {
                    if (context.Response.ContentType.ToLower().StartsWith("application/json") || context.Response.ContentType.ToLower().StartsWith("application/xml") || context.Response.ContentType.ToLower().StartsWith("text/plain"))
                        LogRequestResponseHelper.LogTraceResponse(Logger, responseBody);

                }
            }
        }

        /// <summary>
        /// Replaces Response.Body with a MemoryStream from construction until DisposeAsync, and
        /// keeps the original stream to put back.
        /// </summary>
        private class CaptureResponseBody : IAsyncDisposable
        {
            private readonly Stream _stream;

            private readonly MemoryStream _buffer;

            private readonly HttpContext _context;

            public CaptureResponseBody(HttpContext context)
            {
                _context = context;
                _stream = context.Response.Body;
                _buffer = new MemoryStream();
                context.Response.Body = _buffer;
            }

            public async Task<string> GetBody()
            {
                _buffer.Seek(0, SeekOrigin.Begin);
                var reader = new StreamReader(_buffer);
                return await reader.ReadToEndAsync();
            }

            public async ValueTask DisposeAsync()
            {
                _context.Response.Body = _stream;
                try
                {
                    // GetBody leaves the buffer's position at its end, so it is rewound again
                    // before copying; an empty buffer writes nothing.
                    _buffer.Seek(0, SeekOrigin.Begin);
                    if (_buffer.Length > 0)
                    {
                        await _buffer.CopyToAsync(_stream);
                    }
                }
                catch (Exception e)
                {
                    // A failed copy is logged and not rethrown.
                    Logger.Error(e, "Write response error. Message: " + e.Message);
                }
            }
        }
    }
}
