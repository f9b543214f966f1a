using System;
using System.Collections.Generic;
using GalraNo.ScheduleManagement.Domain.Shared;

namespace GalraNo.ScheduleManagement.Domain.Shared.ScheduleItemPlayCalculations
{
    /// <summary>
    ///     Knows about schedule item scheduling rules.
    /// </summary>
    public interface IScheduleItem
    {
        /// <summary>
        ///     Gets next to Start Date.
        /// </summary>
        DateTime StartDateTime { get; }

        /// <summary>
        ///     Gets next to End Date.
        /// </summary>
        DateTime EndDateTime { get; }

        /// <summary>
        ///     Gets type of reccurence.
        /// </summary>
        RecurrenceType RecurrenceType { get; }

        /// <summary>
        ///     Gets byte that encodes days of week, that should be applied to schedule item.
        /// </summary>
        /// <remarks>
        ///     one day per bit.
        /// </remarks>
        byte Days { get; }

        /// <summary>
        ///     Gets day of month to show playlist item.
        /// </summary>
        byte Day { get; }

        /// <summary>
        ///     Gets month to show playlist item.
        /// </summary>
        byte Month { get; }

        /// <summary>
        ///     Gets a value indicating whether an item should be played using day(s) index.
        /// </summary>
        bool UseIndex { get; }

        /// <summary>
        ///     Gets week ordinal day, only count if UseIndex is True.
        /// </summary>
        byte Index { get; }

        /// <summary>
        ///     Gets an value indicating rrecurence <see cref="RecurrenceType" />.
        /// </summary>
        byte Interval { get; }

        /// <summary>
        ///     Gets occurrences count.
        /// </summary>
        int Occurrences { get; }

        /// <summary>
        ///     Gets priority.
        /// </summary>
        int Priority { get; }


        /// <summary>
        ///     Gets occurrences that where deleted.
        /// </summary>
        IReadOnlyCollection<DateTime> DeletedOccurrences { get; }
    }
}
