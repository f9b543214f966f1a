/*
 * Attaches an error code and message to an enum or enum field, which
 * ErrorCodeExtension.GetAttribute reads back.
 */
using System;

namespace GalraNo.Common.Models.Errors
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum)]
    public class ErrorCodeAttribute : Attribute
    {
        public virtual string Code { get; }

        public virtual string Message { get; }

        public ErrorCodeAttribute(string code, string message)
        {
            Code = code;
            Message = message;
        }
    }
}
