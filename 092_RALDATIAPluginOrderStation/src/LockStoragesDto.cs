/*
 * Holds a settable array of storage identifiers stored as GUIDs.
 */
using System;

namespace RALDATIA.Plugin.OrderStation
{
    public class LockStoragesDto
    {
        public Guid[] StoragesIds { get; set; }
    }
}
