/*
 * Four update states numbered 0 to 3 in declaration order, with Updated first.
 */
namespace GalraNo.DeviceManagement.Abstractions.Enums
{
    public enum UpdateStatus
    {
        Updated,
        ReadyToUpdatePlayer,
        ReadyToUpdateRenderer,
        InProgress
    }
}
