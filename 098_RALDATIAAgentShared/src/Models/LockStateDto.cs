/*
 * Two independent flags: whether the lock is locked and whether the door is closed.
 */
namespace RALDATIA.Agent.Shared.Models;

public class LockStateDto
{
    public bool LockLocked { get; set; }
    public bool DoorClosed { get; set; }
}
