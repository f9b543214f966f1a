/*
 * Read-only meeting data; either time may be null when not known.
 */
using System;

namespace GalraNo.RoomBooking.Domain.Shared.Interfaces
{
    public interface IMeeting
    {
        string ExternalId { get; }

        string Name { get; }

        DateTime? StartDateTime { get; }

        DateTime? EndDateTime { get; }
    }
}
