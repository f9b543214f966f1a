/*
 * Exception carrying a string error code and an optional HTTP status. It is built either from raw
 * strings or from an enum value whose code and message come from ErrorCodeExtension. The ThrowIf
 * helpers throw only when their condition holds, so a guard takes one line. Entries from a
 * supplied dictionary are copied into Exception.Data.
 */
using System;
using System.Collections;
using System.Net;
using GalraNo.Common.Models.Errors;

namespace GalraNo.Common.Models.Exceptions
{
    public class ErrorCodeException : Exception
    {
        public HttpStatusCode? HttpStatusCode { get; }
        public string Code { get; }

        /// <summary>
        /// The message is the enum message, plus a space and additionalMessage when that is
        /// non-empty; for example, "Not found" and "id 5" give "Not found id 5".
        /// </summary>
        public ErrorCodeException(Enum code, string additionalMessage = null, HttpStatusCode? httpStatusCode = null)
            : base(code.GetMessage() + (string.IsNullOrEmpty(additionalMessage) ? null : $" {additionalMessage}"))
        {
            HttpStatusCode = httpStatusCode;
            Code = code.GetCode();
        }

        /// <summary>
        /// HttpStatusCode stays null on this path.
        /// </summary>
        public ErrorCodeException(string code, string message)
            : base(message)
        {
            Code = code;
        }

        public ErrorCodeException(HttpStatusCode httpStatusCode, string code, string message)
            : base(message)
        {
            HttpStatusCode = httpStatusCode;
            Code = code;
        }

        public ErrorCodeException(string code, string message, IDictionary data)
           : this(code, message)
        {
            // data must not be null; each of its entries is added to the exception's own Data.
            foreach (DictionaryEntry i in data)
            {
                Data.Add(i.Key, i.Value);
            }
        }

        /// <summary>
        /// This path takes the code and message from the enum but sets no HTTP status.
        /// </summary>
        public ErrorCodeException(Enum code, IDictionary data)
           : this(code.GetCode(), code.GetMessage(), data)
        {
        }

        public static void ThrowIfTrue(bool condition, string code, string message)
        {
            if (condition)
            {
                throw new ErrorCodeException(code, message);
            }
        }

        public static void ThrowIfTrue(bool condition, HttpStatusCode httpStatusCode, string code, string message)
        {
            if (condition)
            {
                throw new ErrorCodeException(httpStatusCode, code, message);
            }
        }

        public static void ThrowIfTrue(bool condition, Enum value, string message = null)
        {
            if (condition)
            {
                throw new ErrorCodeException(value, message);
            }
        }

        public static void ThrowIfTrue(bool condition, Enum value, HttpStatusCode httpStatusCode)
        {
            if (condition)
            {
                // The named argument skips additionalMessage, so the message is the enum message
                // alone.
                throw new ErrorCodeException(value, httpStatusCode: httpStatusCode);
            }
        }

        /// <summary>
        /// ThrowIfFalse has no status variant, so the exception it throws carries no HTTP status.
        /// </summary>
        public static void ThrowIfFalse(bool condition, Enum value)
        {
            ThrowIfTrue(!condition, value);
        }
    }
}
