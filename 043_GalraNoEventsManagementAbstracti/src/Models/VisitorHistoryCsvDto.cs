/*
 * Flat CSV row of a visitor's history, with names held as strings, a check-in time, an optional
 * check-out, and AutoCheckOut kept as text rather than a bool.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorHistoryCsvDto
{
    public int RowNumber { get; set; }

    public string VisitorName { get; set; }

    public string ContactName { get; set; }

    public string EventName { get; set; }

    public DateTime CheckIn { get; set; }

    public DateTime? CheckOut { get; set; }

    public string AutoCheckOut { get; set; }
}
