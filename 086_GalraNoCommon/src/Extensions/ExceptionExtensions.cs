/*
 * Attaches key/value pairs to an exception's Data dictionary in a chainable way and renders them
 * as a single line such as "id: 5,names: a,b".
 */
using System.Text;

namespace GalraNo.Common.Extensions
{
    public static class ExceptionExtensions
    {
        public static Exception AddData(this Exception exception, string key, object value)
        {
            // The indexer replaces an existing key, and returning the exception allows chains such
            // as ex.AddData("id", 5).AddData("step", 2).
            exception.Data[key] = value;
            return exception;
        }

        public static string DataToString(this Exception exception)
        {
            if (exception?.Data?.Keys.Count == 0) return string.Empty;
            var builder = new StringBuilder();
            foreach (var key in exception.Data.Keys)
            {
                builder.Append($"{key}: ");
                var value = exception!.Data[key];
                // A null data value has no type.
                var type = value?.GetType();
                // String arrays are joined with commas, as in {"a","b"} giving "a,b"; other arrays
                // go through Append(object) and print their type name, and a null value appends
                // nothing after the key.
                if (type?.IsArray == true && value is IEnumerable<string> enumerable)
                {
                    var valueString = string.Join(",", enumerable);
                    builder.Append(valueString);
                }
                else
                {
                    if (value is string asString)
                    {
                        builder.Append(asString);
                    }
                    else
                    {
                        builder.Append(value);
                    }
                }

                builder.Append(',');
            }

            // TrimEnd removes the trailing separator, together with any commas that end the last
            // value itself.
            return builder.ToString().TrimEnd(',');
        }
    }
}
