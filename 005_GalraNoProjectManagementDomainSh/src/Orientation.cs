/*
 * Board orientation; for Portrait, Aspect returns the inverse ratio, which is below one.
 */
namespace GalraNo.ProjectManagement.Domain.Shared
{
    public enum Orientation
    {
        Landscape,
        Portrait
    }
}
