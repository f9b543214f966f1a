/*
 * Stored recurrence settings: EventRecurSettingsProperties plus a Guid Id for IModelWithId.
 */
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class EventRecurSettingsDto : EventRecurSettingsProperties, IModelWithId
{
    public Guid Id { get; set; }
}
