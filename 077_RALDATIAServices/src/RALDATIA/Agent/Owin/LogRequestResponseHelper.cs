/*
 * Writes NLog trace entries for HTTP requests and responses and does nothing unless trace level is
 * enabled for the given logger. The request and response-status methods skip any path containing
 * "health" and attach the request or response details as ScopeContext properties for that single
 * log call.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Net.Http.Headers;
using NLog;

namespace RALDATIA.Agent.Owin
{
    public static class LogRequestResponseHelper
    {
        private const string HealthCheckPath = "health";

        /// <summary>
        /// Логирование ответа
        /// </summary>
        public static void LogTraceResponse(Logger logger, HttpResponse response)
        {
            if (!logger.IsTraceEnabled)
                return;

            // This is a substring match, so paths such as /api/healthcheck or /unhealthy are
            // skipped too.
            if (response.HttpContext.Request.Path.ToString().Contains(HealthCheckPath))
                return;

            // Clearing before pushing drops scope properties left by earlier code on this async
            // flow, and clearing afterwards keeps these properties off later log events.
            ScopeContext.Clear();
            ScopeContext.PushProperty("response.StatusCode", response.StatusCode.ToString());

            logger.Trace($"Response statuscode: {response.StatusCode}, content type: {response.ContentType}");

            ScopeContext.Clear();
        }

        /// <summary>
        /// Body logging has no health-path filter and writes the whole body string as given.
        /// </summary>
        public static void LogTraceResponse(Logger logger, string body)
        {
            if (!logger.IsTraceEnabled)
                return;

            logger.Trace("Response body: " + body);
        }


        /// <summary>
        /// Логирование запроса
        /// </summary>
        public static void LogTraceRequest(Logger logger, HttpRequest request)
        {
            if (!logger.IsTraceEnabled)
                return;

            if (request.Path.ToString().Contains(HealthCheckPath))
                return;

            ScopeContext.Clear();
            ScopeContext.PushProperty("request.Host", request.Host.ToString());
            ScopeContext.PushProperty("request.ContentType", request.ContentType);
            ScopeContext.PushProperty("request.Scheme", request.Scheme);
            ScopeContext.PushProperty("request.Method", request.Method);
            ScopeContext.PushProperty("request.Path", request.Path.ToString());
            ScopeContext.PushProperty("request.QueryString", request.QueryString.ToString());
            ScopeContext.PushProperty("request.Accept", request.Headers[HeaderNames.Accept]);


            var msg = $"Request scheme:'{request.Scheme}'; method:'{request.Method}'; path:'{request.Path}'; query:'{request.QueryString}'; accept:'{request.Headers[HeaderNames.Accept]}'";

            logger.Trace(msg);

            ScopeContext.Clear();
        }
    }
}
