/*
 * Site-wide settings: working hours, timing values for entry, late arrival and auto checkout,
 * default language, time slots and rules.
 */
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public sealed class SettingsDto
{
    public TimeSpan WorkingStartTime { get; set; }
    public TimeSpan WorkingEndTime { get; set; }

    /// <summary>
    /// These timing values are plain ints whose unit the type does not state, unlike the TimeSpan
    /// working hours.
    /// </summary>
    public int EarlyEntryTime { get; set; }
    public int LateArrivalTolerance { get; set; }
    public int LateArrivalConfirmationDeadline { get; set; }

    public int AutoCheckoutDelayAfterClosing { get; set; }
    public int AutoCheckoutDelayAfterBookingEnd { get; set; }

    public string DefaultLanguage { get; set; }

    public BookingTimeSlotDto[] BookingTimeSlots { get; set; }

    public RuleDto[] Rules { get; set; }
}
