namespace RALDATIA.Devices.Common.Models;

/// <summary>
///     A command to unlock a door
/// </summary>
public class CommandUnlockDto
{
    ///<summary>
    /// Unlock command name
    /// </summary>
    public static string CommandName = "unlock";

    /// <summary>
    ///     Door number
    /// </summary>
    public int Number { get; set; }

    /// <summary>
    ///     Lock timeout in seconds
    /// </summary>
    public int AutoLockTime { get; set; }
}
