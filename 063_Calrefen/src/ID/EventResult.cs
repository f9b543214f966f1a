using System;

namespace Calrefen.ID
{
    /// <summary>
    /// Describes the reason the user event was triggered.
    /// </summary>
    [Flags]
    public enum EventResult
    {
        /// <summary>
        /// Unknown reason.
        /// </summary>
        None = 0,

        /// <summary>
        /// Field has been read or error.
        /// </summary>
        Field = 1,

        /// <summary>
        /// Validation performed.
        /// </summary>
        Validation = 2,
        NoEvent = None
    }
}
