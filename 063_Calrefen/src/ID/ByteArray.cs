using System;

namespace Calrefen.ID
{
    /// <summary>
    /// Value type: copies duplicate Length and the Array reference, sharing the bytes.
    /// </summary>
    internal struct ByteArray
    {
        /// <summary>
        /// Stored separately; nothing here keeps it equal to Array.Length.
        /// </summary>
        internal int Length { get; set; }

        internal byte[] Array { get; set; }
    }
}
