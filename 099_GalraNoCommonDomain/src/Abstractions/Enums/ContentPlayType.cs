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
}
