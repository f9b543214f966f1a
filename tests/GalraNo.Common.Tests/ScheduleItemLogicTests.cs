using GalraNo.ScheduleManagement.Domain.Shared;
using GalraNo.ScheduleManagement.Domain.Shared.ScheduleItemPlayCalculations;
using Xunit;

namespace GalraNo.Common.Tests;

/// <summary>021 ScheduleItemLogic over an iCal recurrence (Ical.Net 5).</summary>
public class ScheduleItemLogicTests
{
    private sealed class Item : IScheduleItem
    {
        public DateTime StartDateTime { get; init; }
        public DateTime EndDateTime { get; init; }
        public RecurrenceType RecurrenceType { get; init; }
        public byte Days { get; init; }
        public byte Day { get; init; }
        public byte Month { get; init; }
        public bool UseIndex { get; init; }
        public byte Index { get; init; }
        public byte Interval { get; init; } = 1;
        public int Occurrences { get; init; }
        public int Priority { get; init; }
        public IReadOnlyCollection<DateTime> DeletedOccurrences { get; init; }
    }

    // Daily 10:00-12:00 from 1 to 10 January 2024, the 3rd deleted.
    private static readonly Item Daily = new()
    {
        StartDateTime = new DateTime(2024, 1, 1, 10, 0, 0),
        EndDateTime = new DateTime(2024, 1, 10, 12, 0, 0),
        RecurrenceType = RecurrenceType.Daily,
        DeletedOccurrences = new[] { new DateTime(2024, 1, 3, 10, 0, 0) }
    };

    [Fact]
    public void ShouldPlay_InsideAnOccurrenceOnly()
    {
        Assert.True(Daily.ShouldPlay(new DateTime(2024, 1, 2, 11, 0, 0)));
        Assert.False(Daily.ShouldPlay(new DateTime(2024, 1, 2, 13, 0, 0)));
        Assert.False(Daily.ShouldPlay(new DateTime(2024, 1, 3, 11, 0, 0)));
        Assert.False(Daily.ShouldPlay(new DateTime(2024, 1, 11, 11, 0, 0)));
    }

    [Fact]
    public void NextPlay_SkipsRunningAndDeletedOccurrences()
    {
        Assert.Equal(new DateTime(2024, 1, 4, 10, 0, 0), ScheduleItemLogic.NextPlay(Daily, new DateTime(2024, 1, 2, 11, 0, 0)));
        Assert.Equal(new DateTime(2024, 1, 2, 10, 0, 0), ScheduleItemLogic.NextPlay(Daily, new DateTime(2024, 1, 2, 8, 0, 0)));
        Assert.Null(ScheduleItemLogic.NextPlay(Daily, new DateTime(2024, 1, 10, 13, 0, 0)));
    }

    [Fact]
    public void StartAndStopPlay_OfTheOccurrenceRunningNow()
    {
        var now = new DateTime(2024, 1, 2, 11, 0, 0);
        Assert.Equal(new DateTime(2024, 1, 2, 10, 0, 0), ScheduleItemLogic.StartPlay(Daily, now));
        Assert.Equal(new DateTime(2024, 1, 2, 12, 0, 0), ScheduleItemLogic.StopPlay(Daily, now));
    }

    [Fact]
    public void Weekly_PlaysOnTheDaysOfTheMask()
    {
        // Bit 0 = Monday, bit 2 = Wednesday; 1 January 2024 is a Monday.
        var weekly = new Item
        {
            StartDateTime = new DateTime(2024, 1, 1, 10, 0, 0),
            EndDateTime = new DateTime(2024, 2, 1, 12, 0, 0),
            RecurrenceType = RecurrenceType.Weekly,
            Days = 0b101
        };

        Assert.Equal(new DateTime(2024, 1, 3, 10, 0, 0), ScheduleItemLogic.NextPlay(weekly, new DateTime(2024, 1, 1, 13, 0, 0)));
        Assert.False(weekly.ShouldPlay(new DateTime(2024, 1, 2, 11, 0, 0)));
    }

    [Fact]
    public void Recurring_WithIntervalBelowOne_Throws()
    {
        var item = new Item { StartDateTime = Daily.StartDateTime, EndDateTime = Daily.EndDateTime, RecurrenceType = RecurrenceType.Daily, Interval = 0 };
        Assert.Throws<ArgumentException>(() => item.ShouldPlay(Daily.StartDateTime));
    }
}
