/*
 * Signals malformed JSON text; the parser uses the (func, line, pos) constructor, which builds the
 * message from the failing step's name, Line and Pos.
 */
namespace Calrefen {
    using System;

// http://www.json.org/

using System;

[Serializable]
public class JSONException : Exception
    {
        /// <summary>
        /// Kept only privately; callers read the location from the message.
        /// </summary>
        int Line;
        int Pos;

        // Constructors
        public JSONException()
        {
        }

        public JSONException(string message)
            : base(message)
        {
        }

        public JSONException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public JSONException(string func, int line, int pos)
            : base("Invalid JSON syntax (" + func + " - Line: " + line + ", Position: " + pos + ")")
        {
            Line = line;
            Pos = pos;
        }

        protected JSONException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
