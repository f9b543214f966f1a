/*
 * Sync settings for contacts, adding nothing to the inherited SyncDataSettings properties.
 */
namespace GalraNo.EventsManagement.Domain.Shared.Models
{
    public sealed class SyncContactsSettings : SyncDataSettings
    {

    }
}
