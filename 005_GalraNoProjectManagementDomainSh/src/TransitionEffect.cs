namespace GalraNo.ProjectManagement.Domain.Shared
{
    /// <summary>
    /// These are the effects played between playlist items.
    /// </summary>
    public enum TransitionEffect
    {
        Fade,

        SlideRight,

        SlideLeft,

        SlideUp,

        SlideDown,

        None
    }
}
