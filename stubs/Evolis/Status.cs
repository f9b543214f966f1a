// Stand-in for the Evolis SDK .NET binding: the status flags read by Connection.GetStatus. 067 and 114
// name the card position flags differently; the stand-in sets both names of a position.
using System.Collections.Generic;

namespace Evolis
{
    public struct Status
    {
        public enum Flag
        {
            IsCeject,
            HoppError,
            ReaderError,
            CartjamError,
            HperrError,
            HopDetect,
            AtReader,
            IsEjected,
            AtPrinter,
            Ejected,
            CARD_IN_BEZEL,
            CARD_SETTINGS,
            CARD_SIDE_LEFT,
            CARD_SIDE_RIGHT,
            CARD_PULLED_INTO_PRINTER,
        }

        private HashSet<Flag> _flags;

        internal Status(IEnumerable<Flag> flags)
        {
            _flags = new HashSet<Flag>(flags);
        }

        public bool IsOn(Flag flag) => _flags != null && _flags.Contains(flag);
    }
}
