/*
 * Two package kinds; Player has the underlying value 0 and Renderer has 1.
 */
namespace GalraNo.DeviceManagement.Abstractions.Enums
{
    public enum PackageType
    {
        Player,
        Renderer
    }
}
