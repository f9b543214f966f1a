/*
 * Error payload that adds an error code and an untyped data dictionary to the trace id and message
 * kept by ExceptionResult.
 */
using System.Collections;
using JetBrains.Annotations;

namespace GalraNo.Common.Models
{
    public class BadRequestResult : ExceptionResult
    {
        public string Code { get; set; }
        public IDictionary Data { get; set; }

        [UsedImplicitly]
        public BadRequestResult()
        {
        }

        /// <summary>
        /// The trace id and message go to the base; code and data are stored exactly as given.
        /// </summary>
        public BadRequestResult(string traceIdentifier, string code, string message, IDictionary data)
            : base(traceIdentifier, message)
        {
            Code = code;
            Data = data;
        }
    }
}
