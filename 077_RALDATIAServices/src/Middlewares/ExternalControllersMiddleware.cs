/*
 * Passes a request on only when its lowercased path contains "api/external" and not
 * "applications"; every other request is logged as blocked and answered with a 404.
 */
using Microsoft.AspNetCore.Http;
using NLog;
using System.Threading.Tasks;

namespace RALDATIA.Services.Middlewares
{
    public class ExternalControllersMiddleware
    {
        private readonly RequestDelegate _next;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public ExternalControllersMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        public Task Invoke(HttpContext context)
        {
            if(context is null)
                return Task.CompletedTask;

            var path = context.Request.Path.ToString().ToLower();
            // Both are plain substring tests on the lowercased path, so
            // "/api/External/Applications/x" is blocked and letter case never matters.
            if (path.Contains("api/external") && !path.Contains("applications"))
            {
                return _next.Invoke(context);
            }

            Logger.Warn("Call was blocked.");
            context.Response.StatusCode = StatusCodes.Status404NotFound;
            return context.Response.WriteAsync("Method not found (blocked).");
        }
    }
}
