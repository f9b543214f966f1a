/*
 * Error payload carrying a trace identifier and a message, used as the base of BadRequestResult,
 * with an empty constructor for filling through the setters.
 */
using System;
using JetBrains.Annotations;

namespace GalraNo.Common.Models
{
    public class ExceptionResult
    {
        public string TraceIdentifier { get; set; }
        public string Message { get; set; }

        [UsedImplicitly]
        public ExceptionResult()
        {
        }

        public ExceptionResult(String traceIdentifier, String message)
        {
            TraceIdentifier = traceIdentifier;
            Message = message;
        }
    }
}
