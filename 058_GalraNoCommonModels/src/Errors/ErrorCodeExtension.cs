/*
 * Reads the ErrorCodeAttribute on the field behind an enum value, and falls back to the value's
 * name when that field has none.
 */
using System;
using System.Reflection;

namespace GalraNo.Common.Models.Errors
{
    public static class ErrorCodeExtension
    {
        public static string GetCode(this Enum value)
        {
            var attr = value.GetAttribute();
            // Example: a member Missing without the attribute gives the code "Missing".
            return attr?.Code ?? value.ToString();
        }

        public static string GetMessage(this Enum value)
        {
            var attr = value.GetAttribute();
            return attr?.Message ?? value.ToString();
        }

        public static ErrorCodeAttribute GetAttribute(this Enum value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var varToString = value.ToString();

            // The lookup by name finds no field for a value that matches no single member, such as
            // an undefined number, and then throws.
            var fieldInfo = value.GetType().GetField(varToString);
            if (fieldInfo == null)
            {
                throw new ArgumentNullException($"FieldInfo. Value = {value} probably is not enum value");
            }

            // Inherited attributes are not searched; AllowMultiple is not set, so at most one
            // attribute can be present.
            var attributes = (ErrorCodeAttribute[])fieldInfo.GetCustomAttributes(typeof(ErrorCodeAttribute), false);
            return attributes.Length > 0 ? attributes[0] : null;
        }
    }
}
