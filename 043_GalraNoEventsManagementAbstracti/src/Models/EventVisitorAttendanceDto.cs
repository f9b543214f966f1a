/*
 * Carries only an event visitor's Attendance enum value.
 */
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class EventVisitorAttendanceDto
{
    public Attendance Attendance { get; set; }
}
