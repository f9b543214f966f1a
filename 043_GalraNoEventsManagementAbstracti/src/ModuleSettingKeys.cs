/*
 * Holds two module setting key strings, both uppercase with underscores.
 */
namespace GalraNo.EventsManagement.Abstractions
{
    public static class ModuleSettingKeys
    {
        public const string InheritNotificationsSettingsKey = "INHERIT_NOTIFICATIONS_SETTINGS";
        public const string InheritVisitTypes = "INHERIT_VISIT_TYPES";
    }
}
