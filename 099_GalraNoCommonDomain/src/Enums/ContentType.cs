using System.ComponentModel.DataAnnotations;
using GalraNo.Common.Domain.Abstractions;

namespace GalraNo.Common.Domain.Enums;

/// <summary>
/// Starts at 1, so a default zero matches no member.
/// </summary>
public enum ContentType
{
    [Display(Name = nameof(ShowBoard), ResourceType = typeof(Localization))]
    ShowBoard = 1,
    
    [Display(Name = nameof(Project), ResourceType = typeof(Localization))]
    Project = 2,
    
    [Display(Name = nameof(Image), ResourceType = typeof(Localization))]
    Image = 3,
    
    [Display(Name = nameof(Video), ResourceType = typeof(Localization))]
    Video = 4,
    
    [Display(Name = nameof(Playlist), ResourceType = typeof(Localization))]
    Playlist = 5,

    /// <summary>
    /// Has no Display attribute, so no localized name is resolved from Localization.
    /// </summary>
    PowerPoint = 6,

    WebObject = 7,
    
    [Display(Name = nameof(Module), ResourceType = typeof(Localization))]
    Module = 8,
    
    [Display(Name = nameof(WayFinding), ResourceType = typeof(Localization))]
    WayFinding = 9,

    /// <summary>
    /// Image, Video, PowerPoint and File form ContentTypeHelper.FilesContentTypes.
    /// </summary>
    File = 10,

    /// <summary>
    /// Report, stream and external content: kinds with no own player.
    /// </summary>
    Report = 11,
    Stream = 12,
    External = 13,

    /// <summary>
    /// Schedule item that leaves a module.
    /// </summary>
    ModuleExit = 14,

    /// <summary>
    /// Event-solution content, downloaded as one file.
    /// </summary>
    EventSolution = 15,

    /// <summary>
    /// Nothing to play (out of working hours, no schedule item).
    /// </summary>
    Unknown = 16,

    // Names other callers use for the same kinds.
    Showboard = ShowBoard,
    Content = ShowBoard,
    Presentation = Project,
    Discovery = Playlist,
    Graph = Image,
    Web = WebObject,
    Media = File,
    Document = File,
}
