/*
 * Per-event check-in settings; the nullable values may be left unset, while the auto check-in flag
 * defaults to false.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class EventCheckInSettingsDto
{
    /// <summary>
    /// A byte, so the PIN size can range only from 0 to 255.
    /// </summary>
    public byte? VisitorPinSize { get; set; }

    public int? AllowCheckInBeforeEventStartMinutes { get; set; }

    public int? AllowCheckInAfterEventEndMinutes { get; set; }

    public bool AutoCheckInAfterApproval { get; set; }
}
