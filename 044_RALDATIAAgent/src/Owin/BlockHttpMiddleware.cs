/*
 * ASP.NET Core middleware that passes HTTPS requests and requests under /discover to the next
 * component, and answers any other plain HTTP request with a 404 and a hint text.
 */
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace RALDATIA.Agent.Owin;

public class BlockHttpMiddleware
{
    private readonly RequestDelegate _next;

    public BlockHttpMiddleware(RequestDelegate next)
    {
        _next = next;
    }

    public Task Invoke(HttpContext context)
    {
        if (context == null) return Task.CompletedTask;
        if (context.Request.IsHttps) return _next(context);
        // StartsWithSegments matches whole segments, so "/discover/x" passes but "/discovery" gets
        // the 404.
        if (context.Request.Path.StartsWithSegments(new PathString("/discover"))) return _next(context);
        context.Response.StatusCode = 404;
        return context.Response.WriteAsync("Method not found. To discover application url call: http://localhost:8000/discover");
    }
}
