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

        None,

        // Names the player uses for the same effects.
        Up = SlideUp,
        Down = SlideDown,
        Left = SlideLeft,
        Right = SlideRight,
        ImmediateSwitch = None
    }
}
