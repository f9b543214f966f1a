/*
 * Holds a set of CommandResultMessage entries; the protected constructor and setter let derived
 * types assign Messages later.
 */
using System.Collections.Generic;

namespace GalraNo.Common.Models
{
    public class CommandResult
    {
        protected CommandResult()
        {
        }

        public CommandResult(IEnumerable<CommandResultMessage> messages)
        {
            Messages = messages;
        }

        public IEnumerable<CommandResultMessage> Messages { get; protected set; }
    }
}
