/*
 * Wraps the rest of the pipeline and turns a fixed set of exception types into HTTP responses,
 * each with a status code and a serialized body that carries the request's trace identifier.
 * Exceptions of any other type propagate unchanged. Catch clauses are tried in order, so when an
 * exception matches more than one listed type, the earlier clause handles it.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Exceptions;
using System;
using System.IO;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;
using RALDATIA.Agent.Shared.Exceptions;
using Newtonsoft.Json;
using GalraNo.Common.Domain.Exceptions;

namespace RALDATIA.Services.Middlewares
{
    internal class KnownExceptionsHandlerMiddleware
    {
        private readonly ILogger<KnownExceptionsHandlerMiddleware> _logger;
        private readonly RequestDelegate _next;


        public KnownExceptionsHandlerMiddleware(RequestDelegate next, ILogger<KnownExceptionsHandlerMiddleware> logger)
        {
            _next = next;
            _logger = logger;
        }

        public async Task Invoke(HttpContext context)
        {
            try
            {
                await _next.Invoke(context);
            }
            catch (ErrorCodeException e)
            {
                // An ErrorCodeException without its own HttpStatusCode becomes 400, and its code,
                // message and Data all go into the body.
                context.Response.StatusCode = (int)(e.HttpStatusCode ?? HttpStatusCode.BadRequest);
                context.Response.ContentType = "application/json";
                await context.Response.WriteAsync(
                    System.Text.Json.JsonSerializer.Serialize(new BadRequestResult(context.TraceIdentifier, e.Code, e.Message, e.Data)));
            }
            catch (RALDATIA.Agent.Shared.Exceptions.NotFoundException notFoundException)
            {
                context.Response.StatusCode = StatusCodes.Status404NotFound;
                context.Response.ContentType = "application/json";
                await context.Response.WriteAsync(
                    System.Text.Json.JsonSerializer.Serialize(new ExceptionResult(context.TraceIdentifier, notFoundException.Message)));
            }
            catch (OperationCanceledException canceledException)
            {
                // Cancellation is logged as a warning and answered with 200 rather than an error
                // status, with the cancel message in the body.
                string message = "Operation was cancelled. Message: " + canceledException.Message;
                _logger.LogWarning(canceledException, message);
                context.Response.StatusCode = StatusCodes.Status200OK;
                context.Response.ContentType = "application/json";
                await context.Response.WriteAsync(
                    System.Text.Json.JsonSerializer.Serialize(new ExceptionResult(context.TraceIdentifier, message)));
            }
            catch (InvalidDataException invalidDataException)
            {
                context.Response.StatusCode = 400;
                context.Response.ContentType = "application/json";
                // The message is HTML-encoded, then "&#39;" is turned back into a plain
                // apostrophe; for example "<a>'b'" goes out as "&lt;a&gt;'b'".
                string message = HttpUtility.HtmlEncode(invalidDataException.Message).Replace("&#39;", "'");
                await context.Response.WriteAsync(
                    System.Text.Json.JsonSerializer.Serialize(new ExceptionResult(context.TraceIdentifier, message)));
            }
            catch (OperationException ex)
            {
                context.Response.StatusCode = StatusCodes.Status500InternalServerError;
                context.Response.ContentType = "text/plain";

                // This branch serializes an unsuccessful OperationResult with Newtonsoft.Json,
                // while the other branches use System.Text.Json.
                await context.Response.WriteAsync(
                    JsonConvert.SerializeObject(new Agent.Shared.OperationResult(false, ex.Message)));
            }
            catch (AccessDeniedException accessDeniedException)
            {
                context.Response.StatusCode = 403;
                context.Response.ContentType = "application/json";
                // The 403 body is an anonymous object with TraceId and Message properties.
                await context.Response.WriteAsync(
                    System.Text.Json.JsonSerializer.Serialize(new { TraceId = context.TraceIdentifier, Message = accessDeniedException.Message }));
            }
        }
    }
}
