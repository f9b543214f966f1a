/*
 * The two board aspect ratios that the Aspect extension turns into factors.
 */
namespace GalraNo.ProjectManagement.Domain.Shared
{
    public enum AspectRatio
    {
        Ratio4X3,
        Ratio16X9
    }
}
