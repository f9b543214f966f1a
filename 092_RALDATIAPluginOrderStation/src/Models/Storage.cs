/*
 * Holds one storage compartment's runtime wiring: the lock and LED devices and the ports serving
 * it, plus the token source that cancels its pending auto-lock.
 */
using System;
using System.Threading;

namespace RALDATIA.Plugin.OrderStation.Models;

internal class Storage
{
    public Storage(Guid id)
    {
        Id = id;
    }

    public Guid Id { get; }

    public Guid? LockDeviceHardwareId { get; set; }
    public int LockPort { get; set; }

    public Guid? LedDeviceHardwareId { get; set; }
    public int ExternalLedPort { get; set; }
    public int InternalLedPort { get; set; }

    public CancellationTokenSource AutoLockCancellationTokenSource { get; set; }
}
