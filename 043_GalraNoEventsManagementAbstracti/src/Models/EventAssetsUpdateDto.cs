/*
 * Update body carrying only an event's asset map of string keys to string values.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class EventAssetsUpdateDto
{
    public IDictionary<string, string> Assets { get; set; }
}
