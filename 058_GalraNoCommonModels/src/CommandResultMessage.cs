/*
 * A coded message with a severity and string arguments; the public constructor starts Arguments as
 * an empty dictionary, while the protected one leaves it null.
 */
using System.Collections.Generic;

namespace GalraNo.Common.Models
{
    public class CommandResultMessage
    {
        protected CommandResultMessage()
        {
        }

        public CommandResultMessage(string code, CommandResultMessageType type)
        {
            Code = code;
            Type = type;
            Arguments = new Dictionary<string, string>();
        }

        public string Code { get; protected set; }

        public CommandResultMessageType Type { get; protected set; }

        public IDictionary<string, string> Arguments { get; set; }
    }
}
