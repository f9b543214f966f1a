/*
 * Print job states; InProgress is 0, the default of an unset status.
 */
namespace GalraNo.DeviceManagement.Domain.Shared.Enums
{
    public enum PrintDocumentStatus
    {
        InProgress,
        Printed,
        Error
    }
}
