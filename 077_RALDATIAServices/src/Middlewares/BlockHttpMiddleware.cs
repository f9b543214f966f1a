/*
 * Lets every HTTPS request through and, on plain HTTP, only paths under /discover; any other
 * plain-HTTP request ends here with a 404 whose text points the caller at the discover address.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Threading.Tasks;

namespace RALDATIA.Services.Middlewares
{
    public class BlockHttpMiddleware
    {
        public const string DiscoverPath = "/discover";

        private readonly RequestDelegate _next;

        public BlockHttpMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        public Task Invoke(HttpContext context)
        {
            if (context is null)
                return Task.CompletedTask;

            if (context.Request.IsHttps)
            {
                return _next.Invoke(context);
            }

            // StartsWithSegments matches whole segments, so "/discover" and "/discover/x" pass but
            // "/discovery" does not.
            if (context.Request.Path.StartsWithSegments(DiscoverPath))
            {
                return _next.Invoke(context);
            }

            context.Response.StatusCode = StatusCodes.Status404NotFound;
            return context.Response.WriteAsync("Method not found. To discover application url call: " + GetDiscoverUrl(context.Request));
        }

        private static string GetDiscoverUrl(HttpRequest request)
        {
            string host = request.Host.HasValue ? request.Host.Value : "localhost:8000";

            return Uri.UriSchemeHttp + "://" + host + DiscoverPath;
        }
    }
}
