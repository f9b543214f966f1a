/*
 * Two recording states; Started has the underlying value 0 and Stopped has 1.
 */
namespace GalraNo.DeviceManagement.Abstractions.Enums
{
    public enum CallRecordingState
    {
        Started,
        Stopped
    }
}
