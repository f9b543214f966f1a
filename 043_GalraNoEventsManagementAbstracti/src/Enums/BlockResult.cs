/*
 * Lists three result values, Blocked, UnBlocked and Skipped, numbered 0 to 2 by default.
 */
namespace GalraNo.EventsManagement.Abstractions.Enums
{
    public enum BlockResult
    {
        Blocked,
        UnBlocked,
        Skipped
    }
}
