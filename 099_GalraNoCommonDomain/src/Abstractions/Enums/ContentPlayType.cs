namespace GalraNo.Common.Domain.Abstractions.Enums;

/// <summary>
/// Standard is zero, so an unset value reads as Standard.
/// </summary>
public enum ContentPlayType
{
    Standard = 0,
    ScreenSaver = 1,
    PriorityContent = 2,
    Preview = 3,

    // Names the agent's scheduler uses for the same play types.
    Scheduled = Standard,
    FullScreen = ScreenSaver,
    FullScreenPriority = PriorityContent,
}
