/*
 * Immutable result telling whether a session start or stop succeeded.
 */
namespace RALDATIA.Plugin.OrderStation.Models;

public class StartSessionResult
{
    public StartSessionResult(bool success)
    {
        Success = success;
    }

    public bool Success { get; }
}
