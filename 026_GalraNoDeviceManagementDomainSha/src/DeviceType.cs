/*
 * Device platforms; Windows is 0, so an unset value reads as Windows.
 */
namespace GalraNo.DeviceManagement.Domain.Shared.Enums
{
    public enum DeviceType
    {
        Windows, Mdq
    }
}
