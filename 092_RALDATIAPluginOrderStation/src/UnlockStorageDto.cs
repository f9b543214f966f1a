/*
 * Request body carrying the auto-lock delay for unlocking one storage.
 */
namespace RALDATIA.Plugin.OrderStation;

public class UnlockStorageDto
{
    public int AutoLockTimeoutMilliseconds { get; set; }
}
