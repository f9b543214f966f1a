/*
 * Access levels; Full is 0, which is also the value of an unset AccessType.
 */
namespace GalraNo.DeviceManagement.Domain.Shared.Enums
{
    public enum AccessType
    {
        Full,
        DigitalSignageOnly
    }
}
