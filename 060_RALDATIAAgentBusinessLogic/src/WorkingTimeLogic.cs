/*
 * Tells whether a working-time rule applies at a given moment: it must cover that weekday, or all
 * days, and the time of day must lie between From and To inclusive.
 */
using System;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common.Extensions;
using GalraNo.Common.Extensions;
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace RALDATIA.Agent.BusinessLogic
{
    public static class WorkingTimeLogic
    {
        public static bool ShouldWork(this DeviceWorkingTime item, DateTime now)
        {
            if (!(item.Day == WorkingTimeDay.All || (int)item.Day - 1 == now.DayOfWeekFromMonday()))
            {
                return false;
            }

            return now.TimeOfDay >= item.From && now.TimeOfDay <= item.To;
        }
    }
}
