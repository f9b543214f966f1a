/*
 * Holds a WLAN login and a WLAN password as a pair of strings.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class VisitorHistoryAdditionalInfoDto
{
    public string WlanLogin { get; set; }

    public string WlanPassword { get; set; }
}
