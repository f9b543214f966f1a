namespace GalraNo.ProjectManagement.Domain.Shared
{
    /// <summary>
    /// Says how content fills its area, matching the Scale methods.
    /// </summary>
    public enum DisplayType
    {
        Stretch,

        Center,

        Adjust
    }
}
