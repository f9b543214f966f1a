/*
 * Editable per-event visitor fields: license plate, Attendance value and the parking booking
 * permission flag.
 */
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class EventVisitorProperties
{
    public string LicensePlate { get; set; }

    public Attendance Attendance { get; set; }
	
    public bool CanBookParking { get; set; }
}
