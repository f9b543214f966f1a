/*
 * Sync settings for visitors, with no members beyond those of SyncDataSettings.
 */
namespace GalraNo.EventsManagement.Domain.Shared.Models
{
    public sealed class SyncVisitorsSettings : SyncDataSettings
    {

    }
}
