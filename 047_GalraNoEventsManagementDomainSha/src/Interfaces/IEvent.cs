/*
 * Declares a read-only event contract with a required title and start and end times, an optional
 * description, external id and display window, plus string-keyed assets.
 */
using System;
using System.Collections.Generic;

namespace GalraNo.EventsManagement.Domain.Shared.Interfaces
{
    public interface IEvent
    {
        string Title { get; }
        string? Description { get; }
        string? ExternalId { get; }
        DateTime EventStart { get; }
        DateTime EventEnd { get; }
        DateTime? DisplayStart { get; }
        DateTime? DisplayEnd { get; }
        IDictionary<string, string> AssetsDictionary { get; }
    }
}
