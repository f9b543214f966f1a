using GalraNo.DeviceManagement.Domain.Shared.Enums;
using GalraNo.ScheduleManagement.Domain.Shared;
using RALDATIA.Agent.BusinessLogic;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common.Resources;
using Xunit;

namespace RALDATIA.Agent.Libraries.Tests;

public class BusinessLogicTests
{
    private static readonly DateTime Monday = new(2025, 1, 6, 0, 0, 0, DateTimeKind.Utc);

    [Fact]
    public void PlannedSchedule_FillsGaps_TrimsToWorkingHours_AndDropsNonWorkingDays()
    {
        var item = new ScheduleItem
        {
            RecurrenceType = RecurrenceType.Once,
            StartDateTime = Monday.AddHours(10),
            EndDateTime = Monday.AddHours(12),
            ContentId = Guid.NewGuid(),
            ContentTitle = "Welcome",
        };
        var deviceInfo = Fake<IDeviceInfoProvider>.Create(v =>
        {
            v["Schedule"] = new Schedule { ScheduleItems = new[] { item } };
            v["WorkingTimes"] = new[] { new DeviceWorkingTime { Day = WorkingTimeDay.All, From = TimeSpan.FromHours(8), To = TimeSpan.FromHours(18) } };
            v["NonWorkingDays"] = new[] { Monday.AddDays(1) };
        });

        var planned = new PlannedScheduleService(deviceInfo).GetScheduleExItems(Monday);

        var monday = planned.Where(p => p.Start.Date == Monday).Select(p => (p.Start.TimeOfDay.TotalHours, p.End.TimeOfDay.TotalHours, p.ScheduleItem.ContentTitle)).ToArray();
        Assert.Equal(new[]
        {
            (8d, 10d, Localization.NoContentSchedule),
            (10d, 12d, "Welcome"),
            (12d, 18d, Localization.NoContentSchedule),
            (18d, 18d + 1 / 60d, Localization.NonWorkingTime),
        }, monday);
        Assert.DoesNotContain(planned, p => p.Start.Date == Monday.AddDays(1));
        Assert.Equal(6, planned.Select(p => p.Start.Date).Distinct().Count());
    }

    [Fact]
    public void WorkingTime_BoundsAreInclusive_AndDayMustMatch()
    {
        var friday = new DeviceWorkingTime { Day = WorkingTimeDay.Friday, From = TimeSpan.FromHours(9), To = TimeSpan.FromHours(17) };
        var fridayDate = Monday.AddDays(4);

        Assert.True(friday.ShouldWork(fridayDate.AddHours(17)));
        Assert.False(friday.ShouldWork(fridayDate.AddHours(17).AddSeconds(1)));
        Assert.False(friday.ShouldWork(Monday.AddHours(12)));
    }
}
