/*
 * Request body carrying storage ids and a shared auto-lock delay.
 */
using System;

namespace RALDATIA.Plugin.OrderStation;

public class UnlockStoragesDto
{
    public Guid[] StoragesIds { get; set; }
    public int AutoLockTimeoutMilliseconds { get; set; }
}
