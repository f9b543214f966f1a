namespace GalraNo.ProjectManagement.Domain.Shared
{
    /// <summary>
    /// Says how content fills its area, matching the Scale methods.
    /// </summary>
    public enum DisplayType
    {
        Stretch,

        Center,

        Adjust,

        // Names the player uses: Preserve keeps the content's own size, Ratio fits it by aspect.
        Preserve = Center,
        Ratio = Adjust
    }
}
