namespace GalraNo.EventsManagement.Abstractions.Models.Settings
{
    /// <summary>
    /// Dto that represents all settings related to event synchronization.
    /// </summary>
    public class EventSyncSettingsDto
    {

        /// <summary>
        /// Separate synchronization settings for contacts and for visitors.
        /// </summary>
        public SyncDataSettingsDto SyncContacts { get; set; }

        public SyncDataSettingsDto SyncVisitors { get; set; }
    }
}
