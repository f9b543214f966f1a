/*
 * Holds the permission keys as string constants, grouped by feature area into nested static
 * classes, each tagged with a DescriptionAttribute that carries readable text. FilterForbidden
 * strips some of these keys from a caller's list. It passes the caller's array through two LINQ
 * filters. One drops any entry whose text ends in "-a", the suffix carried by keys such as
 * DeviceManagement.ViewGroupAll. The other drops entries listed in the private Forbidden array.
 * The survivors come back as a new array in their original order. Forbidden is built from two of
 * the nested constants, so it holds whatever values those constants have when compiled.
 */
using System.ComponentModel;
using System.Linq;
using GalraNo.Common.Models;

namespace GalraNo.Common.Constants
{
    /// <summary>
    /// Static container, so it is never instantiated. Keys are reached by full path, for example
    /// PermissionKeys.DeviceManagement.ViewGroupAll. Member names repeat across nested classes with
    /// different values: ViewLocationsCompany is "om-v-lc-c" in OrderManagement, "em-v-lc-c" in
    /// PluginEventManagement and "rs-v-lc-c" in RoomBooking. Always qualify a name with its nested
    /// class, or a using static directive may pick the wrong one.
    /// </summary>
    public static class PermissionKeys
    {
        /// <summary>
        /// Exact keys that FilterForbidden removes even though they end in "-c" and would pass the
        /// suffix check. They are "dm-c-h-c" and "om-vu-tlrn-c". The initializer can name constants
        /// declared further down because const values are fixed at compile time and do not depend
        /// on static field initialization order. readonly stops the field from being reassigned but
        /// not its elements from being overwritten. Nothing in this type writes to them, so the
        /// list stays at two entries.
        /// </summary>
        private static readonly string[] Forbidden =
        {
            DeviceManagement.CreateDeviceContentHistoriesCompany,
            StationManagement.ViewUpdateTerminalLastReceiptNumber
        };

        /// <summary>
        /// Returns a fresh array and leaves the input untouched; order and duplicates among the
        /// kept entries are preserved. Example: {"dm-v-g-a", "dm-c-h-c", "um-v-u-c", "um-v-u-c"}
        /// gives {"um-v-u-c", "um-v-u-c"}. The first entry goes on its "-a" suffix and the second
        /// because it is in Forbidden. An empty array gives an empty array. A null array makes
        /// Where throw ArgumentNullException at once. A null element throws NullReferenceException
        /// from EndsWith once ToArray starts enumerating.
        /// </summary>
        public static string[] FilterForbidden(string[] permissions)
        {
            // The two Where clauses run lazily, element by element, while ToArray enumerates. An
            // entry rejected by the suffix test never reaches the Forbidden lookup. EndsWith with
            // no comparison argument is case-sensitive, so "-A" is kept. It tests a suffix rather
            // than looking up known keys, so any string ending in "-a" is dropped, listed here or
            // not. "dm-c-pr" and "um-v-c-te" are kept. Contains uses default string equality, an
            // exact case-sensitive match, scanning both Forbidden entries.
            return permissions
                .Where(x => !x.EndsWith("-a"))
                .Where(x => !Forbidden.Contains(x))
                .ToArray();
        }

        /// <summary>
        /// Three audit-log keys, all with the "al-" prefix and the "-c" ending. None ends in "-a"
        /// or appears in Forbidden, so FilterForbidden keeps every one of them. The "al-" keys stay
        /// separate from UserManagement's audit-log keys, which start with "um-".
        /// </summary>
        public static class AuditLogsManagement
        {
            /// <summary>
            /// Because these are const fields, C# copies the string into every compiled caller.
            /// Changing a value takes effect in another assembly only after that assembly is
            /// recompiled. The Description text is attribute metadata read through reflection or
            /// TypeDescriptor. It has no part in the key value or in FilterForbidden.
            /// </summary>
            [Description("View company audit logs")]
            public const string ViewAuditLogsCompany = "al-v-al-c";

            [Description("Export company audit logs")]
            public const string ExportAuditLogsCompany = "al-ex-al-c";

            [Description("Update company audit log settings")]
            public const string UpdateAuditLogsSettingsCompany = "al-u-s-c";
        }

        /// <summary>
        /// Create, update, delete and view each come in an All and a Company form. The All forms
        /// end in "-a", so FilterForbidden removes them. For example, {"bn-c-n-a", "bn-c-n-c"}
        /// becomes {"bn-c-n-c"}. The "bn-" prefix keeps these keys apart from the
        /// notification-settings keys in DeviceManagement, which start with "ns-".
        /// </summary>
        public static class BusinessNotificationManagement
        {
            [Description("Create all companies business notifications")]
            public const string CreateNotificationsAll = "bn-c-n-a";

            [Description("Create company business notifications")]
            public const string CreateNotificationsCompany = "bn-c-n-c";

            [Description("Update all companies business notifications")]
            public const string UpdateNotificationsAll = "bn-u-n-a";

            [Description("Update company business notifications")]
            public const string UpdateNotificationsCompany = "bn-u-n-c";

            [Description("Delete all companies business notifications")]
            public const string DeleteNotificationsAll = "bn-d-n-a";

            [Description("Delete company business notifications")]
            public const string DeleteNotificationsCompany = "bn-d-n-c";

            /// <summary>
            /// Here View Company is declared before View All, unlike the other pairs. Declaration
            /// order has no effect on the values or on filtering.
            /// </summary>
            [Description("View company business notifications")]
            public const string ViewNotificationsCompany = "bn-v-n-c";

            [Description("View all company business notifications")]
            public const string ViewNotificationsAll = "bn-v-n-a";
        }

        /// <summary>
        /// Four company-level keys plus ViewCredentialsAll. Only ViewCredentialsAll, "cm-v-cr-a",
        /// ends in "-a" and is dropped by FilterForbidden. TruckManagement's partner keys share the
        /// "cr" segment but start with "tm-", so the strings never match these.
        /// </summary>
        public static class CredentialsManagement
        {
            [Description("Create company credentials items")]
            public const string CreateCredentialsCompany = "cm-c-cr-c";

            [Description("Delete company credentials items")]
            public const string DeleteCredentialsCompany = "cm-d-cr-c";

            [Description("Update company credentials items")]
            public const string UpdateCredentialsCompany = "cm-u-cr-c";

            [Description("View company credentials items")]
            public const string ViewCredentialsCompany = "cm-v-cr-c";

            [Description("View all credentials")]
            public const string ViewCredentialsAll = "cm-v-cr-a";
        }

        /// <summary>
        /// The widest mix of scopes in one class: All ("-a"), Company ("-c") and Own ("-o")
        /// endings. There are also keys starting "ns-" and a key with no scope ending. It holds
        /// CreateDeviceContentHistoriesCompany, one of the two values in Forbidden. The "dm-"
        /// prefix differs from EInkDeviceManagement's "edm-", so "dm-v-d-c" and "edm-v-d-c" are
        /// separate keys under exact matching.
        /// </summary>
        public static class DeviceManagement
        {
            /// <summary>
            /// Groups follow a view, create, update, delete pattern. View, update and delete have
            /// All, Company and Own forms. Create has only All and Company, so there is no create
            /// key ending in "-o" for groups. After FilterForbidden the Company and Own group keys
            /// remain.
            /// </summary>
            [Description("View all groups")]
            public const string ViewGroupAll = "dm-v-g-a";

            [Description("View company groups")]
            public const string ViewGroupCompany = "dm-v-g-c";

            [Description("View own groups")]
            public const string ViewGroupOwn = "dm-v-g-o";

            [Description("Create all groups")]
            public const string CreateGroupAll = "dm-c-g-a";

            [Description("Create company groups")]
            public const string CreateGroupCompany = "dm-c-g-c";

            [Description("Update all groups")]
            public const string UpdateGroupAll = "dm-u-g-a";

            [Description("Update company groups")]
            public const string UpdateGroupCompany = "dm-u-g-c";

            [Description("Update own groups")]
            public const string UpdateGroupOwn = "dm-u-g-o";

            [Description("Delete all groups")]
            public const string DeleteGroupAll = "dm-d-g-a";

            [Description("Delete company groups")]
            public const string DeleteGroupCompany = "dm-d-g-c";

            [Description("Delete own groups")]
            public const string DeleteGroupOwn = "dm-d-g-o";

            /// <summary>
            /// Device keys repeat the group shape: view, update and delete in three scopes, create
            /// in two. Only the "-a" members are removed by FilterForbidden. "dm-v-d-c" and
            /// "dm-v-d-o" survive, and "dm-v-d-a" does not.
            /// </summary>
            [Description("View all devices")]
            public const string ViewDeviceAll = "dm-v-d-a";

            [Description("View company devices")]
            public const string ViewDeviceCompany = "dm-v-d-c";

            [Description("View own devices")]
            public const string ViewDeviceOwn = "dm-v-d-o";

            [Description("Create all devices")]
            public const string CreateDeviceAll = "dm-c-d-a";

            [Description("Create company devices")]
            public const string CreateDeviceCompany = "dm-c-d-c";

            [Description("Update all devices")]
            public const string UpdateDeviceAll = "dm-u-d-a";

            [Description("Update company devices")]
            public const string UpdateDeviceCompany = "dm-u-d-c";

            [Description("Update own devices")]
            public const string UpdateDeviceOwn = "dm-u-d-o";

            [Description("Delete all devices")]
            public const string DeleteDeviceAll = "dm-d-d-a";

            [Description("Delete company devices")]
            public const string DeleteDeviceCompany = "dm-d-d-c";

            /// <summary>
            /// Value "dm-d-d-o" ends in "-o", so FilterForbidden keeps it. The description text has
            /// no bearing on that.
            /// </summary>
            [Description("Delete Device Own")]
            public const string DeleteDeviceOwn = "dm-d-d-o";

            /// <summary>
            /// Value "dm-c-pr" has no scope ending at all. Neither the "-a" test nor the Forbidden
            /// lookup matches it, so FilterForbidden passes it through.
            /// </summary>
            [Description("Create Package Release")]
            public const string CreatePackageRelease = "dm-c-pr";

            /// <summary>
            /// Device variables have only view and update keys, each in All, Company and Own scope.
            /// Both All keys, "dm-v-v-a" and "dm-u-v-a", are removed by the suffix filter.
            /// </summary>
            [Description("View all device variables")]
            public const string ViewDeviceVariableAll = "dm-v-v-a";

            [Description("View company device variables")]
            public const string ViewDeviceVariableCompany = "dm-v-v-c";

            [Description("View own device variables")]
            public const string ViewDeviceVariableOwn = "dm-v-v-o";

            [Description("Update all device variables")]
            public const string UpdateDeviceVariableAll = "dm-u-v-a";

            [Description("Update company device variables")]
            public const string UpdateDeviceVariableCompany = "dm-u-v-c";

            [Description("Update own device variables")]
            public const string UpdateDeviceVariableOwn = "dm-u-v-o";

            /// <summary>
            /// Activation comes in all three scopes. Only "dm-a-d-a" is removed by FilterForbidden;
            /// the Company and Own activation keys remain.
            /// </summary>
            [Description("Activate Device All")]
            public const string ActivateDeviceAll = "dm-a-d-a";

            [Description("Activate Device Company")]
            public const string ActivateDeviceCompany = "dm-a-d-c";

            [Description("Activate Device Own")]
            public const string ActivateDeviceOwn = "dm-a-d-o";

            /// <summary>
            /// Of the four content-history keys, two are stripped by FilterForbidden for different
            /// reasons. "dm-v-h-a" goes on its "-a" suffix. "dm-c-h-c" goes because Forbidden names
            /// it, even though it ends in "-c". Passing all four yields only "dm-v-h-c" and
            /// "dm-u-h-c".
            /// </summary>
            [Description("View all content histories")]
            public const string ViewDeviceContentHistoriesAll = "dm-v-h-a";

            [Description("View company device content history")]
            public const string ViewDeviceContentHistoriesCompany = "dm-v-h-c";

            /// <summary>
            /// Forbidden refers to this constant by name. Renaming it breaks the Forbidden
            /// initializer at compile time, and changing its value changes which string
            /// FilterForbidden removes.
            /// </summary>
            [Description("Create company device content history")]
            public const string CreateDeviceContentHistoriesCompany = "dm-c-h-c";

            [Description("Update company device content history")]
            public const string UpdateDeviceContentHistoriesCompany = "dm-u-h-c";

            /// <summary>
            /// Reboot has no Own form. "dm-rb-d-a" is removed by the suffix filter and "dm-rb-d-c"
            /// is kept.
            /// </summary>
            [Description("Reboot all terminals")]
            public const string RebootDeviceAll = "dm-rb-d-a";

            [Description("Reboot company terminals")]
            public const string RebootDeviceCompany = "dm-rb-d-c";

            /// <summary>
            /// Although declared in DeviceManagement, these keys start with "ns-" and end in "-g".
            /// "-g" is not "-a", so FilterForbidden keeps all four global notification-setting
            /// keys. They are reached as
            /// PermissionKeys.DeviceManagement.ViewNotificationSettingsGlobal and so on.
            /// </summary>
            [Description("View global notification settings")]
            public const string ViewNotificationSettingsGlobal = "ns-v-s-g";

            [Description("Create global notification settings")]
            public const string CreateNotificationSettingsGlobal = "ns-c-s-g";

            [Description("Update global notification settings")]
            public const string UpdateNotificationSettingsGlobal = "ns-u-s-g";

            [Description("Delete global notification settings")]
            public const string DeleteNotificationSettingsGlobal = "ns-d-s-g";

            /// <summary>
            /// Company-level counterparts of the global keys: same "ns-" prefix, ending "-c"
            /// instead of "-g". Exact matching keeps "ns-v-s-c" and "ns-v-s-g" apart.
            /// </summary>
            [Description("View notification settings current company")]
            public const string ViewCompanyNotificationSettings = "ns-v-s-c";

            [Description("Create notificaiton settings current company")]
            public const string CreateCompanyNotificationSettings = "ns-c-s-c";

            [Description("Update notificaiton settings current company")]
            public const string UpdateCompanyNotificationSettings = "ns-u-s-c";

            [Description("Delete notificaiton settings current company")]
            public const string DeleteCompanyNotificationSettings = "ns-d-s-c";

            [Description("View company proof of play reports")]
            public const string ViewProofOfPlayReportsCompany = "dm-v-pp-c";

            /// <summary>
            /// Value "dm-d-s-a" ends in "-a", so FilterForbidden drops it along with the other All
            /// keys.
            /// </summary>
            [Description("Manage device settings all")]
            public const string ManageDeviceSettingsAll = "dm-d-s-a";

            /// <summary>
            /// These company-level keys (control, print, export, access control) have no All or Own
            /// forms here, and FilterForbidden keeps them. Some use segments of two letters, as in
            /// "dm-ex-dl-c", which simple dash splitting must allow for.
            /// </summary>
            [Description("Control company devices")]
            public const string ControlDevicesCompany = "dm-m-d-c";

            [Description("Print files from device")]
            public const string PrintFilesFromDevice = "dm-p-fs-c";

            [Description("Export device logs")]
            public const string ExportDeviceLogsCompany = "dm-ex-dl-c";

            [Description("View company access control")]
            public const string ViewAccessControlCompany = "dm-v-ac-c";

            [Description("Manage company access control")]
            public const string ManageAccessControlCompany = "dm-m-ac-c";
        }

        /// <summary>
        /// Four company-level keys with the "edm-" prefix. FilterForbidden keeps every one of them.
        /// Each differs from its "dm-" device key only by the leading letter. Code that compares by
        /// prefix instead of exact value could mix the two families.
        /// </summary>
        public static class EInkDeviceManagement
        {
            [Description("View company EInkDevices")]
            public const string ViewEInkDevicesCompany = "edm-v-d-c";

            [Description("Update company EInkDevices")]
            public const string UpdateEInkDevicesCompany = "edm-u-d-c";

            [Description("Create company EInkDevices")]
            public const string CreateEInkDevicesCompany = "edm-c-d-c";

            [Description("Delete company EInkDevices")]
            public const string DeleteEInkDevicesCompany = "edm-d-d-c";
        }

        /// <summary>
        /// All-scope keys for view, create, update, delete and upload are dropped by
        /// FilterForbidden. The Company keys and the keys ending in "-o", "-r" and "-c" for
        /// external storage are kept. Passing {"fs-l-f-a", "fs-l-f-c"} returns {"fs-l-f-c"}.
        /// </summary>
        public static class FileStorage
        {
            [Description("View all files")]
            public const string ViewFilesAll = "fs-v-f-a";

            [Description("Create all files")]
            public const string CreateFilesAll = "fs-c-f-a";

            [Description("Update all files")]
            public const string UpdateFilesAll = "fs-u-f-a";

            [Description("Delete all files")]
            public const string DeleteFilesAll = "fs-d-f-a";

            [Description("Upload all files")]
            public const string UploadFilesAll = "fs-l-f-a";

            [Description("View company files")]
            public const string ViewFilesCompany = "fs-v-f-c";

            [Description("Create company files")]
            public const string CreateFilesCompany = "fs-c-f-c";

            [Description("Update company files")]
            public const string UpdateFilesCompany = "fs-u-f-c";

            /// <summary>
            /// Value "fs-u-f-o" ends in "-o" and so differs from UpdateFilesCompany's "fs-u-f-c".
            /// Only the value identifies the key.
            /// </summary>
            [Description("Update company files")]
            public const string UpdateFilesOwn = "fs-u-f-o";

            [Description("Delete company files")]
            public const string DeleteFilesCompany = "fs-d-f-c";

            [Description("Upload company files")]
            public const string UploadFilesCompany = "fs-l-f-c";

            [Description("View company gallery")]
            public const string ViewGalleryOwn = "fs-v-g-c";

            /// <summary>
            /// Value "fs-m-f-r" ends in "-r", the same ending the workspace keys in
            /// PlaylistManagement and similar classes use. FilterForbidden treats it like any other
            /// non "-a" key and keeps it.
            /// </summary>
            [Description("Manage media files and folders in workspace")]
            public const string ManageFilesInWorkspaces = "fs-m-f-r";

            /// <summary>
            /// External storage folders have company-level view, create, update and delete keys,
            /// and Own keys only for update and delete. None ends in "-a".
            /// </summary>
            [Description("View company external storage files")]
            public const string ViewExternalStorageFoldersCompany = "fs-v-ef-c";

            [Description("Create company external storage folders")]
            public const string CreateExternalStorageFoldersCompany = "fs-c-ef-c";

            [Description("Update company external storage folders")]
            public const string UpdateExternalStorageFoldersCompany = "fs-u-ef-c";

            [Description("Delete company external storage folders")]
            public const string DeleteExternalStorageFoldersCompany = "fs-d-ef-c";

            [Description("Update own external storage folders")]
            public const string UpdateExternalStorageFoldersOwn = "fs-u-ef-o";

            [Description("Delete own external storage folders")]
            public const string DeleteExternalStorageFoldersOwn = "fs-d-ef-o";
        }

        /// <summary>
        /// Five company-level form keys with the "fm-" prefix. FilterForbidden keeps them all
        /// because none ends in "-a" or is in Forbidden.
        /// </summary>
        public static class FormManagement
        {
            [Description("View forms company")]
            public const string ViewFormsCompany = "fm-v-f-c";

            [Description("Create forms company")]
            public const string CreateFormsCompany = "fm-c-f-c";

            [Description("Update forms company")]
            public const string UpdateFormsCompany = "fm-u-f-c";

            [Description("Delete forms company")]
            public const string DeleteFormsCompany = "fm-d-f-c";

            [Description("Publish forms company")]
            public const string PublishFormsCompany = "fm-p-f-c";
        }

        /// <summary>
        /// Company-level inventory keys with the "inv-" prefix, plus one key ending in "-t".
        /// Several action segments are longer than one letter, as in "inv-asgn-i-c". Splitting on
        /// dashes therefore gives segments of varying length.
        /// </summary>
        public static class InventoryManagement
        {
            [Description("Create company inventory types")]
            public const string CreateInventoryTypesCompany = "inv-c-t-c";

            [Description("View company inventory types")]
            public const string ViewInventoryTypesCompany = "inv-v-t-c";

            [Description("Update company inventory types")]
            public const string UpdateInventoryTypesCompany = "inv-u-t-c";

            [Description("Delete company inventory types")]
            public const string DeleteInventoryTypesCompany = "inv-d-t-c";

            [Description("Create company inventory items")]
            public const string CreateInventoryItemsCompany = "inv-c-i-c";

            [Description("View company inventory items")]
            public const string ViewInventoryItemsCompany = "inv-v-i-c";

            [Description("Update company inventory items")]
            public const string UpdateInventoryItemsCompany = "inv-u-i-c";

            [Description("Delete company inventory items")]
            public const string DeleteInventoryItemsCompany = "inv-d-i-c";

            [Description("Import company inventory items")]
            public const string ImportInventoryItemsCompany = "inv-im-i-c";

            /// <summary>
            /// Value "inv-v-db-t" has the same shape as PluginEventManagement's "em-v-db-t" but a
            /// different prefix, so the two dashboard keys never collide.
            /// </summary>
            [Description("View tab Dashboard")]
            public const string ViewTabDashboard = "inv-v-db-t";

            [Description("View company Inventory log")]
            public const string ViewInventoryLogCompany = "inv-v-il-c";

            [Description("Export company Inventory log")]
            public const string ExportInventoryLogCompany = "inv-ex-il-c";

            [Description("Rate company inventory items")]
            public const string RateInventoryItemsCompany = "inv-rt-i-c";

            [Description("Assign company inventory items")]
            public const string AssignInventoryItemsCompany = "inv-asgn-i-c";

            [Description("Return company inventory items")]
            public const string ReturnInventoryItemsCompany = "inv-ret-i-c";
        }


        /// <summary>
        /// Orders have All and Company forms for view, create, update and delete. FilterForbidden
        /// drops the "-a" four. StationManagement uses the same "om-" prefix, and the "o" and "st"
        /// segments keep the two families' values apart.
        /// </summary>
        public static class OrderManagement
        {
            [Description("View all orders")]
            public const string ViewOrdersAll = "om-v-o-a";

            [Description("Create all orders")]
            public const string CreateOrdersAll = "om-c-o-a";

            [Description("Update all orders")]
            public const string UpdateOrdersAll = "om-u-o-a";

            [Description("Delete all orders")]
            public const string DeleteOrdersAll = "om-d-o-a";

            [Description("View company orders")]
            public const string ViewOrdersCompany = "om-v-o-c";

            [Description("Create company orders")]
            public const string CreateOrdersCompany = "om-c-o-c";

            [Description("Update company orders")]
            public const string UpdateOrdersCompany = "om-u-o-c";

            [Description("Delete company orders")]
            public const string DeleteOrdersCompany = "om-d-o-c";

            /// <summary>
            /// These location keys exist only at company scope. The value "om-v-lc-c" differs from
            /// the same-named constants in PluginEventManagement and RoomBooking only by prefix.
            /// </summary>
            [Description("View locations of orders")]
            public const string ViewLocationsCompany = "om-v-lc-c";

            [Description("Create locations of orders")]
            public const string CreateLocationsCompany = "om-c-lc-c";

            [Description("Update locations of orders")]
            public const string UpdateLocationsCompany = "om-u-lc-c";

            [Description("Delete locations of orders")]
            public const string DeleteLocationsCompany = "om-d-lc-c";
        }

        /// <summary>
        /// Parking keys start with "p-" and end in "-c", "-o", "-r" or "-t", never "-a". So
        /// FilterForbidden returns a list made only of these keys unchanged, barring duplicates of
        /// Forbidden values, which none of them are.
        /// </summary>
        public static class ParkingManagement
        {
            [Description("Update parking settings")]
            public const string UpdateParkingSettingsCompany = "p-u-s-c";

            [Description("Book parking space on company level")]
            public const string CreateParkingSpaceBookingsCompany = "p-c-bk-c";

            [Description("View parking space bookings on company level")]
            public const string ViewParkingSpaceBookingsCompany = "p-v-bk-c";

            [Description("Update parking space bookings on company level")]
            public const string UpdateParkingSpaceBookingsCompany = "p-u-bk-c";

            [Description("View parking spaces on company level")]
            public const string ViewParkingSpacesCompany = "p-v-ps-c";

            /// <summary>
            /// Own-scope parking keys ("-o") sit beside the company ones. For example, "p-c-bk-o"
            /// and "p-c-bk-c" are different strings for the same action.
            /// </summary>
            [Description("Create own parking space bookings")]
            public const string CreateParkingSpaceBookingsOwn = "p-c-bk-o";

            [Description("View own parking space bookings")]
            public const string ViewParkingSpaceBookingsOwn = "p-v-bk-o";

            [Description("Update own parking space bookings")]
            public const string UpdateParkingSpaceBookingsOwn = "p-u-bk-o";

            [Description("View company access log")]
            public const string ViewAccessLogCompany = "p-v-al-c";

            [Description("View own access log")]
            public const string ViewAccessLogOwn = "p-v-al-o";

            [Description("Update user license plates on company level")]
            public const string UpdateUserLicensePlatesCompany = "p-u-lp-c";

            [Description("Update own license plates")]
            public const string UpdateUserLicensePlatesOwn = "p-u-lp-o";

            [Description("View company parking maps")]
            public const string ViewParkingMapsCompany = "p-v-m-c";

            /// <summary>
            /// Restricted variants end in "-r" and exist for creating and updating bookings only.
            /// FilterForbidden keeps them.
            /// </summary>
            [Description("Book parking space restricted")]
            public const string CreateParkingSpaceBookingsRestricted = "p-c-bk-r";

            [Description("Update parking space bookings restricted")]
            public const string UpdateParkingSpaceBookingsRestricted = "p-u-bk-r";

            /// <summary>
            /// Tab keys end in "-t". "p-v-bk-t" differs from the company bookings key "p-v-bk-c"
            /// only in the last letter, so exact comparison is what separates them.
            /// </summary>
            [Description("View tab Free spaces")]
            public const string ViewFreeSpacesTab = "p-v-fs-t";

            [Description("View tab Bookings")]
            public const string ViewBookingsTab = "p-v-bk-t";

            [Description("View tab My bookings")]
            public const string ViewMyBookingsTab = "p-v-mbk-t";

            [Description("View tab Access log")]
            public const string ViewAccessLogTab = "p-v-al-t";

            [Description("View tab Settings")]
            public const string ViewSettingsTab = "p-v-s-t";
        }

        /// <summary>
        /// Playlist keys share the "pm-" prefix with ProjectManagement and ShowBoardManagement and
        /// are told apart by the "pl" segment. Each action has All, Company and Own forms, except
        /// create, which lacks Own. There is also a workspace form ending in "-r".
        /// </summary>
        public static class PlaylistManagement
        {
            [Description("View all playlists")]
            public const string ViewPlaylistsAll = "pm-v-pl-a";

            [Description("Create all playlists")]
            public const string CreatePlaylistsAll = "pm-c-pl-a";

            [Description("Update all playlists")]
            public const string UpdatePlaylistsAll = "pm-u-pl-a";

            [Description("Delete all playlists")]
            public const string DeletePlaylistsAll = "pm-d-pl-a";

            [Description("View company playlists")]
            public const string ViewPlaylistsCompany = "pm-v-pl-c";

            [Description("View own playlists")]
            public const string ViewPlaylistsOwn = "pm-v-pl-o";

            [Description("Create company playlists")]
            public const string CreatePlaylistsCompany = "pm-c-pl-c";

            [Description("Update company playlists")]
            public const string UpdatePlaylistsCompany = "pm-u-pl-c";

            [Description("Update own playlists")]
            public const string UpdatePlaylistsOwn = "pm-u-pl-o";

            [Description("Delete company playlists")]
            public const string DeletePlaylistsCompany = "pm-d-pl-c";

            [Description("Delete own playlists")]
            public const string DeletePlaylistsOwn = "pm-d-pl-o";

            /// <summary>
            /// Publish has all three scopes here. "pm-p-pl-a" is dropped by FilterForbidden, and
            /// "pm-p-pl-c" and "pm-p-pl-o" are kept.
            /// </summary>
            [Description("Publish all playlists")]
            public const string PublishPlaylistsAll = "pm-p-pl-a";

            [Description("Publish company playlists")]
            public const string PublishPlaylistsCompany = "pm-p-pl-c";

            [Description("Publish own playlists")]
            public const string PublishPlaylistsOwn = "pm-p-pl-o";

            /// <summary>
            /// Workspace keys end in "-r". View, create, update, delete and publish each have one,
            /// and FilterForbidden keeps all five.
            /// </summary>
            [Description("View playlists in the workspace")]
            public const string ViewPlaylistsInWorkspace = "pm-v-pl-r";

            [Description("Create playlists in the workspace")]
            public const string CreatePlaylistsInWorkspace = "pm-c-pl-r";

            [Description("Update playlists in the workspace")]
            public const string UpdatePlaylistsInWorkspace = "pm-u-pl-r";

            [Description("Delete playlists from the workspace")]
            public const string DeletePlaylistsInWorkspace = "pm-d-pl-r";

            [Description("Publish playlists in the workspace")]
            public const string PublishPlaylistsInWorkspace = "pm-p-pl-r";
        }

        /// <summary>
        /// The largest class. Its values use "-a", "-c", "-o", "-r", "-te" and "-t" endings,
        /// compound endings such as "-bc-r", and one key with no scope ending. Only the "-a" keys
        /// are removed by the suffix test. For example, {"em-v-e-a", "em-v-e-r", "em-v-c-te"}
        /// becomes {"em-v-e-r", "em-v-c-te"}.
        /// </summary>
        public static class PluginEventManagement
        {
            [Description("View all events")]
            public const string ViewEventAll = "em-v-e-a";

            [Description("View company events")]
            public const string ViewEventCompany = "em-v-e-c";

            [Description("View own events")]
            public const string ViewEventOwn = "em-v-e-o";

            /// <summary>
            /// Restricted event keys end in "-r". There is one each for view, create, update and
            /// delete, all kept by FilterForbidden.
            /// </summary>
            [Description("View events restricted")]
            public const string ViewEventRestricted = "em-v-e-r";

            [Description("Create all events")]
            public const string CreateEventAll = "em-c-e-a";

            [Description("Create company events")]
            public const string CreateEventCompany = "em-c-e-c";

            [Description("Create events restricted")]
            public const string CreateEventRestricted = "em-c-e-r";

            [Description("Update all events")]
            public const string UpdateEventAll = "em-u-e-a";

            [Description("Update company events")]
            public const string UpdateEventCompany = "em-u-e-c";

            [Description("Update own events")]
            public const string UpdateEventOwn = "em-u-e-o";

            [Description("Update events restricted")]
            public const string UpdateEventRestricted = "em-u-e-r";

            [Description("Delete all events")]
            public const string DeleteEventAll = "em-d-e-a";

            [Description("Delete company events")]
            public const string DeleteEventCompany = "em-d-e-c";

            [Description("Delete own events")]
            public const string DeleteEventOwn = "em-d-e-o";

            [Description("Delete events restricted")]
            public const string DeleteEventRestricted = "em-d-e-r";

            /// <summary>
            /// The four All-scope visitor keys all end in "-a" and are removed by FilterForbidden.
            /// The company, tenant and own visitor keys further down survive.
            /// </summary>
            [Description("View all visitors")]
            public const string ViewVisitorAll = "em-v-v-a";

            [Description("Create all visitors")]
            public const string CreateVisitorAll = "em-c-v-a";

            [Description("Update all visitors")]
            public const string UpdateVisitorAll = "em-u-v-a";

            [Description("Delete all visitors")]
            public const string DeleteVisitorAll = "em-d-v-a";

            /// <summary>
            /// Value "em-i-e-c" is a separate key from ImportEventsCompany's "em-im-e-c" further
            /// down. The names differ by one letter and the values by one segment, so each check
            /// must use the intended constant.
            /// </summary>
            [Description("Import company events (MS Outlook add-in)")]
            public const string ImportEventCompany = "em-i-e-c";

            [Description("View company contacts names")]
            public const string ViewContactNamesCompany = "em-v-cn-c";

            [Description("View company contacts")]
            public const string ViewContactCompany = "em-v-c-c";

            /// <summary>
            /// Tenant keys end in "-te". EndsWith("-a") does not match them, so FilterForbidden
            /// keeps every tenant contact key.
            /// </summary>
            [Description("View tenant contacts")]
            public const string ViewContactTenant = "em-v-c-te";

            [Description("Create company contacts")]
            public const string CreateContactCompany = "em-c-c-c";

            [Description("Create tenant contacts")]
            public const string CreateContactTenant = "em-c-c-te";

            [Description("Update company contacts")]
            public const string UpdateContactCompany = "em-u-c-c";

            [Description("Update tenant contacts")]
            public const string UpdateContactTenant = "em-u-c-te";

            [Description("Delete company contacts")]
            public const string DeleteContactCompany = "em-d-c-c";

            [Description("Delete tenant contacts")]
            public const string DeleteContactTenant = "em-d-c-te";

            [Description("Export company contacts")]
            public const string ExportContactCompany = "em-ex-c-c";

            /// <summary>
            /// All-scope contact keys, all ending in "-a", so FilterForbidden drops these four.
            /// </summary>
            [Description("View all contacts")]
            public const string ViewContactAll = "em-v-c-a";

            [Description("Create all contacts")]
            public const string CreateContactAll = "em-c-c-a";

            [Description("Update all contacts")]
            public const string UpdateContactAll = "em-u-c-a";

            [Description("Delete all contacts")]
            public const string DeleteContactAll = "em-d-c-a";

            [Description("View company visitors")]
            public const string ViewVisitorCompany = "em-v-v-c";

            [Description("View tenant visitors")]
            public const string ViewVisitorTenant = "em-v-v-te";

            /// <summary>
            /// Value "em-v-v-bc-r" ends in "-r" after an extra segment. Only the last two
            /// characters matter to the suffix test, so it is kept.
            /// </summary>
            [Description("View Visitor by Company restricted")]
            public const string ViewVisitorCompanyRestricted = "em-v-v-bc-r";

            [Description("View own visitors")]
            public const string ViewVisitorOwn = "em-v-v-o";

            [Description("Create company visitors")]
            public const string CreateVisitorCompany = "em-c-v-c";

            [Description("Create tenant visitors")]
            public const string CreateVisitorTenant = "em-c-v-te";

            [Description("Update company visitors")]
            public const string UpdateVisitorCompany = "em-u-v-c";

            [Description("Update tenant visitors")]
            public const string UpdateVisitorTenant = "em-u-v-te";

            [Description("Update own visitors")]
            public const string UpdateVisitorOwn = "em-u-v-o";

            [Description("Delete company visitors")]
            public const string DeleteVisitorCompany = "em-d-v-c";

            [Description("Delete tenant visitors")]
            public const string DeleteVisitorTenant = "em-d-v-te";

            [Description("Delete own visitors")]
            public const string DeleteVisitorOwn = "em-d-v-o";

            [Description("Block-unblock visitors company")]
            public const string BlockVisitorCompany = "em-bl-v-c";

            /// <summary>
            /// Value "em-v-s-c" is company-level despite no scope word in the name. The next key,
            /// "em-u-s-a", is All-level and dropped by FilterForbidden. The one after, "em-u-s-c",
            /// is kept.
            /// </summary>
            [Description("View event settings")]
            public const string ViewEventSettings = "em-v-s-c";

            [Description("Update all event settings")]
            public const string UpdateEventSettingsAll = "em-u-s-a";

            [Description("Update event settings")]
            public const string UpdateEventSettings = "em-u-s-c";

            /// <summary>
            /// Value "em-v-m" has three segments and no scope ending. Neither filter step matches
            /// it, so it always passes FilterForbidden.
            /// </summary>
            [Description("View event module in schedule content")]
            public const string ViewEventModule = "em-v-m";

            /// <summary>
            /// Visitor-log view keys come in All, Company, Own and Restricted forms. Only
            /// "em-v-vl-a" is removed by the suffix test.
            /// </summary>
            [Description("View all visitor log")]
            public const string ViewVisitorLogAll = "em-v-vl-a";

            [Description("View company visitor log")]
            public const string ViewVisitorLogCompany = "em-v-vl-c";

            [Description("View own visitor log")]
            public const string ViewVisitorLogOwn = "em-v-vl-o";

            [Description("View visitor log restricted")]
            public const string ViewVisitorLogRestricted = "em-v-vl-r";

            /// <summary>
            /// Two more keys whose values add a "bc" segment before the "-r" ending.
            /// FilterForbidden keeps them like other restricted keys.
            /// </summary>
            [Description("View Visit log by Company restricted")]
            public const string ViewVisitorLogByCompanyRestricted = "em-v-vl-bc-r";

            [Description("View Visitor Onsite by Company restricted")]
            public const string ViewVisitorOnSiteByCompanyRestricted = "em-v-vo-bc-r";

            [Description("View company receptions names")]
            public const string ViewReceptionNamesCompany = "em-v-rn-c";

            [Description("View company receptions")]
            public const string ViewReceptionCompany = "em-v-r-c";

            [Description("Create company receptions")]
            public const string CreateReceptionCompany = "em-c-r-c";

            [Description("Update company receptions")]
            public const string UpdateReceptionCompany = "em-u-r-c";

            [Description("Delete company receptions")]
            public const string DeleteReceptionCompany = "em-d-r-c";

            /// <summary>
            /// Check-in location keys use the "em-" prefix. They are separate values from the
            /// same-named constants in OrderManagement and RoomBooking.
            /// </summary>
            [Description("View company Locations in Check-in")]
            public const string ViewLocationsCompany = "em-v-lc-c";

            [Description("Create company Locations in Check-in")]
            public const string CreateLocationsCompany = "em-c-lc-c";

            [Description("Update company Locations in Check-in")]
            public const string UpdateLocationsCompany = "em-u-lc-c";

            [Description("Delete company Locations in Check-in")]
            public const string DeleteLocationsCompany = "em-d-lc-c";

            /// <summary>
            /// Visitor-company keys use the "vc" segment with Company, Tenant and, for view, All
            /// forms. Of these only "em-v-vc-a" ends in "-a" and is dropped.
            /// </summary>
            [Description("Create visitor company on company level")]
            public const string CreateVisitorCompanyCompany = "em-c-vc-c";

            [Description("Create visitor company on tenant level")]
            public const string CreateVisitorCompanyTenant = "em-c-vc-te";

            [Description("View visitor's company on company level")]
            public const string ViewVisitorCompanyCompany = "em-v-vc-c";

            [Description("View visitor's company on tenant level")]
            public const string ViewVisitorCompanyTenant = "em-v-vc-te";

            [Description("View visitor's company All")]
            public const string ViewVisitorCompanyAll = "em-v-vc-a";

            [Description("Update visitor company (including block-unblock company) on company level")]
            public const string UpdateVisitorCompanyCompany = "em-u-vc-c";

            [Description("Update visitor company on tenant level")]
            public const string UpdateVisitorCompanyTenant = "em-u-vc-te";

            [Description("Delete visitor company on company level")]
            public const string DeleteVisitorCompanyCompany = "em-d-vc-c";

            [Description("Delete visitor company on tenant level")]
            public const string DeleteVisitorCompanyTenant = "em-d-vc-te";

            [Description("Manually check in/check out visitors on company level")]
            public const string ManualCheckInVisitorsCompany = "em-ch-v-c";

            /// <summary>
            /// Import and export keys use "im" and "ex" action segments. All are company-level and
            /// survive FilterForbidden.
            /// </summary>
            [Description("Import company events")]
            public const string ImportEventsCompany = "em-im-e-c";

            [Description("Import company contacts")]
            public const string ImportContactsCompany = "em-im-c-c";

            [Description("Import company visitors")]
            public const string ImportVisitorsCompany = "em-im-v-c";

            [Description("Import company visitorCompanies")]
            public const string ImportVisitorCompaniesCompany = "em-im-vc-c";

            [Description("Export company visitors")]
            public const string ExportVisitorsCompany = "em-ex-v-c";

            [Description("Export company visitorCompanies")]
            public const string ExportVisitorCompaniesCompany = "em-ex-vc-c";

            [Description("Export company visit log")]
            public const string ExportVisitLogCompany = "em-ex-vl-c";

            [Description("Delete company visit log records")]
            public const string DeleteVisitLogCompany = "em-d-vl-c";

            [Description("View visitor types on company level")]
            public const string ViewVisitorTypesCompany = "em-v-vt-c";

            [Description("Create visitor types on company level")]
            public const string CreateVisitorTypesCompany = "em-c-vt-c";

            [Description("Update visitor types on company level")]
            public const string UpdateVisitorTypesCompany = "em-u-vt-c";

            [Description("Delete visitor types on company level")]
            public const string DeleteVisitorTypesCompany = "em-d-vt-c";

            /// <summary>
            /// Tab keys end in "-t". "em-v-c-t" and the tenant key "em-v-c-te" differ only by a
            /// trailing letter, so prefix or substring matching would confuse them where exact
            /// equality does not.
            /// </summary>
            [Description("View tab Hosts")]
            public const string ViewContactsTab = "em-v-c-t";

            [Description("View tab Visits")]
            public const string ViewVisitsTab = "em-v-e-t";

            [Description("View tab Visitors")]
            public const string ViewVisitorsTab = "em-v-v-t";

            [Description("View tab Companies")]
            public const string ViewCompaniesTab = "em-v-vc-t";

            [Description("View tab Locations")]
            public const string ViewLocationsTab = "em-v-lc-t";

            [Description("View tab Visitors Onsite")]
            public const string ViewVisitorsOnSiteTab = "em-v-vo-t";

            [Description("View tab Visit log")]
            public const string ViewVisitLogTab = "em-v-vl-t";

            /// <summary>
            /// Approval keys end in "-c" and are kept. The waitlist key "em-a-wl-c" and the visitor
            /// key "em-a-v-c" differ only in their middle segment.
            /// </summary>
            [Description("Approve visitors company (update visitor documents)")]
            public const string ApproveVisitorsCompany = "em-a-v-c";

            [Description("View tab Waitlist")]
            public const string ViewWaitListTab = "em-v-wl-t";

            [Description("View company waitlist records")]
            public const string ViewWaitListCompany = "em-v-wl-c";

            [Description("View waitlist records restricted")]
            public const string ViewWaitListRestricted = "em-v-wl-r";

            [Description("Approve/disapprove visitor in waitlist")]
            public const string ApproveWaitList = "em-a-wl-c";

            [Description("Delete company waitlist record")]
            public const string DeleteWaitList = "em-d-wl-c";

            /// <summary>
            /// Value "em-v-wl-ns-c" has five segments. It still ends in "-c", so FilterForbidden
            /// keeps it.
            /// </summary>
            [Description("View Verification pop up about new visitor in waitlist")]
            public const string ViewVerificationWaitList = "em-v-wl-ns-c";

            [Description("View tab Dashboard")]
            public const string ViewDashboardTab = "em-v-db-t";

            /// <summary>
            /// Dictionary keys cover view, create, update and delete at company level, all kept.
            /// </summary>
            [Description("View dictionary in Check-in")]
            public const string ViewDictionaryCompany = "em-v-dc-c";

            [Description("Create dictionary in Check-in")]
            public const string CreateDictionaryCompany = "em-c-dc-c";

            [Description("Update dictionary in Check-in")]
            public const string UpdateDictionaryCompany = "em-u-dc-c";

            [Description("Delete dictionary in Check-in")]
            public const string DeleteDictionaryCompany = "em-d-dc-c";

            [Description("View evacuation list")]
            public const string ViewEvacuationList = "em-v-el-c";

            /// <summary>
            /// Queue-item keys exist only at company level for create, view and delete. The create
            /// key covers update as well, by its description.
            /// </summary>
            [Description("Create/update visitors queue item")]
            public const string CreateVisitorsQueueItemCompany = "em-c-qi-c";

            [Description("View visitors queue items")]
            public const string ViewVisitorsQueueItemsCompany = "em-v-qi-c";

            [Description("Delete visitors queue items")]
            public const string DeleteVisitorsQueueItemsCompany = "em-d-qi-c";
        }

        /// <summary>
        /// Values use the "pm-" prefix with an "sf" segment, matching the Screenflow wording of the
        /// descriptions, not the class name. The scope shape matches PlaylistManagement and
        /// ShowBoardManagement: All, Company and Own forms, except create without Own, plus "-r"
        /// workspace keys. FilterForbidden drops only the "-a" ones.
        /// </summary>
        public static class ProjectManagement
        {
            [Description("View all Screenflows (cross companies)")]
            public const string ViewProjectsAll = "pm-v-sf-a";

            [Description("Create all Screenflows (cross companies)")]
            public const string CreateProjectsAll = "pm-c-sf-a";

            [Description("Update all Screenflows (cross companies)")]
            public const string UpdateProjectsAll = "pm-u-sf-a";

            [Description("Delete all Screenflows (cross companies)")]
            public const string DeleteProjectsAll = "pm-d-sf-a";

            [Description("View company Screenflows")]
            public const string ViewProjectsCompany = "pm-v-sf-c";

            [Description("View own Screenflows")]
            public const string ViewProjectsOwn = "pm-v-sf-o";

            [Description("Create company Screenflows")]
            public const string CreateProjectsCompany = "pm-c-sf-c";

            [Description("Update company Screenflows")]
            public const string UpdateProjectsCompany = "pm-u-sf-c";

            [Description("Update own Screenflows")]
            public const string UpdateProjectsOwn = "pm-u-sf-o";

            [Description("Delete company Screenflows")]
            public const string DeleteProjectsCompany = "pm-d-sf-c";

            [Description("Delete own Screenflows")]
            public const string DeleteProjectsOwn = "pm-d-sf-o";

            [Description("Publish all Screenflows (cross companies)")]
            public const string PublishProjectsAll = "pm-p-sf-a";

            [Description("Publish company Screenflows")]
            public const string PublishProjectsCompany = "pm-p-sf-c";

            [Description("Publish own Screenflows")]
            public const string PublishProjectsOwn = "pm-p-sf-o";

            [Description("View Screenflows in the workspace")]
            public const string ViewProjectsInWorkspace = "pm-v-sf-r";

            [Description("Create Screenflows in the workspace")]
            public const string CreateProjectsInWorkspace = "pm-c-sf-r";

            [Description("Update Screenflows in the workspace")]
            public const string UpdateProjectsInWorkspace = "pm-u-sf-r";

            [Description("Delete Screenflows from the workspace")]
            public const string DeleteProjectsInWorkspace = "pm-d-sf-r";

            [Description("Publish Screenflows in the workspace")]
            public const string PublishProjectsInWorkspace = "pm-p-sf-r";

            /// <summary>
            /// Value "pm-c-t-c" carries the Company ending and is kept. Its "t" segment
            /// distinguishes it from the "sf" keys sharing the prefix.
            /// </summary>
            [Description("Translate")]
            public const string Translations = "pm-c-t-c";
        }

        /// <summary>
        /// Booking, person and room keys use the "rs-" prefix. Several have All forms that
        /// FilterForbidden removes, for example "rs-v-bk-a" and "rs-v-rm-a". Rooms have no create,
        /// update or delete key at All scope.
        /// </summary>
        public static class RoomBooking
        {
            [Description("View all bookings")]
            public const string ViewBookingsAll = "rs-v-bk-a";

            [Description("View company bookings")]
            public const string ViewBookingsCompany = "rs-v-bk-c";

            [Description("Update all bookings")]
            public const string UpdateBookingsAll = "rs-u-bk-a";

            [Description("Update company bookings")]
            public const string UpdateBookingsCompany = "rs-u-bk-c";

            [Description("Create all bookings")]
            public const string CreateBookingsAll = "rs-c-bk-a";

            [Description("Create company bookings")]
            public const string CreateBookingsCompany = "rs-c-bk-c";

            [Description("Delete all bookings")]
            public const string DeleteBookingsAll = "rs-d-bk-a";

            [Description("Delete company bookings")]
            public const string DeleteBookingsCompany = "rs-d-bk-c";

            [Description("Create company rooms")]
            public const string CreateRoomsCompany = "rs-c-rm-c";

            [Description("View all rooms")]
            public const string ViewRoomsAll = "rs-v-rm-a";

            [Description("View company rooms")]
            public const string ViewRoomsCompany = "rs-v-rm-c";

            [Description("Update company rooms")]
            public const string UpdateRoomsCompany = "rs-u-rm-c";

            [Description("Delete company rooms")]
            public const string DeleteRoomsCompany = "rs-d-rm-c";

            [Description("Create company locations")]
            public const string CreateLocationsCompany = "rs-c-lc-c";

            [Description("View company locations")]
            public const string ViewLocationsCompany = "rs-v-lc-c";

            [Description("Update company locations")]
            public const string UpdateLocationsCompany = "rs-u-lc-c";

            [Description("Delete company locations")]
            public const string DeleteLocationsCompany = "rs-d-lc-c";

            [Description("Create company sync sources")]
            public const string CreateSyncSourcesCompany = "rs-c-ss-c";

            [Description("Update company sync sources")]
            public const string UpdateSyncSourcesCompany = "rs-u-ss-c";

            [Description("View company sync sources")]
            public const string ViewSyncSourcesCompany = "rs-v-ss-c";

            [Description("Delete company sync sources")]
            public const string DeleteSyncSourcesCompany = "rs-d-ss-c";

            [Description("View all persons")]
            public const string ViewPersonsAll = "rs-v-p-a";

            [Description("View company persons")]
            public const string ViewPersonsCompany = "rs-v-p-c";

            [Description("Update all persons")]
            public const string UpdatePersonsAll = "rs-u-p-a";

            [Description("Update company persons")]
            public const string UpdatePersonsCompany = "rs-u-p-c";

            [Description("Create all persons")]
            public const string CreatePersonsAll = "rs-c-p-a";

            [Description("Create company persons")]
            public const string CreatePersonsCompany = "rs-c-p-c";

            [Description("Delete all persons")]
            public const string DeletePersonsAll = "rs-d-p-a";

            [Description("Delete company persons")]
            public const string DeletePersonsCompany = "rs-d-p-c";

            /// <summary>
            /// Value "rs-u-s-c" is company-level although the name carries no scope. It differs
            /// from AuditLogsManagement's "al-u-s-c" only by prefix.
            /// </summary>
            [Description("Update room booking settings")]
            public const string UpdateSettings = "rs-u-s-c";

            /// <summary>
            /// Tab keys end in "-t" and are kept. "rs-v-lc-t" pairs with the company locations key
            /// "rs-v-lc-c".
            /// </summary>
            [Description("View tab Overview")]
            public const string ViewOverviewTab = "rs-v-ov-t";

            [Description("View tab Rooms")]
            public const string ViewRoomsTab = "rs-v-r-t";

            [Description("View tab Locations")]
            public const string ViewLocationsTab = "rs-v-lc-t";
        }

        /// <summary>
        /// Schedule keys use the "schm-" prefix. View, update and delete come in All, Company and
        /// Own forms, create only in Company, and publish in Company and Own. The All keys are
        /// removed by FilterForbidden.
        /// </summary>
        public static class ScheduleManagement
        {
            [Description("View all schedules (cross companies)")]
            public const string ViewSchedulesAll = "schm-v-sch-a";

            [Description("View company schedules")]
            public const string ViewSchedulesCompany = "schm-v-sch-c";

            [Description("View own schedules")]
            public const string ViewSchedulesOwn = "schm-v-sch-o";

            [Description("Create company schedules")]
            public const string CreateSchedulesCompany = "schm-c-sch-c";

            [Description("Update all schedules (cross companies)")]
            public const string UpdateSchedulesAll = "schm-u-sch-a";

            [Description("Update company schedules")]
            public const string UpdateSchedulesCompany = "schm-u-sch-c";

            [Description("Update own schedules")]
            public const string UpdateSchedulesOwn = "schm-u-sch-o";

            [Description("Delete all schedules (cross companies)")]
            public const string DeleteSchedulesAll = "schm-d-sch-a";

            [Description("Delete company schedules")]
            public const string DeleteSchedulesCompany = "schm-d-sch-c";

            [Description("Delete own schedules")]
            public const string DeleteSchedulesOwn = "schm-d-sch-o";

            [Description("Publish company schedules")]
            public const string PublishSchedulesCompany = "schm-p-sch-c";

            [Description("Publish own schedules")]
            public const string PublishSchedulesOwn = "schm-p-sch-o";

            /// <summary>
            /// These company keys insert a content segment before "sch", as in "schm-d-pl-sch-c".
            /// They end in "-c" and survive FilterForbidden.
            /// </summary>
            [Description("Delete screenflows from company schedules")]
            public const string DeleteProjectsSchedulesCompany = "schm-d-pr-sch-c";

            [Description("Delete playlists from company schedules")]
            public const string DeletePlaylistsSchedulesCompany = "schm-d-pl-sch-c";

            [Description("Delete show boards from company schedules")]
            public const string DeleteShowBoardsSchedulesCompany = "schm-d-sb-sch-c";

            /// <summary>
            /// Emergency-content keys are company-level only. All five, including the play key
            /// "schm-p-em-c", pass FilterForbidden.
            /// </summary>
            [Description("Create company emergency content")]
            public const string CreateEmergencyContentCompany = "schm-c-em-c";

            [Description("Update company emergency content")]
            public const string UpdateEmergencyContentCompany = "schm-u-em-c";

            [Description("View company emergency content")]
            public const string ViewEmergencyContentCompany = "schm-v-em-c";

            [Description("Delete company emergency content")]
            public const string DeleteEmergencyContentCompany = "schm-d-em-c";

            [Description("Play company emergency content")]
            public const string PlayEmergencyContentCompany = "schm-p-em-c";
        }

        /// <summary>
        /// Showboard keys share the "pm-" prefix and are told apart by the "sb" segment. They
        /// follow the PlaylistManagement scope shape, and FilterForbidden drops only the "-a"
        /// entries.
        /// </summary>
        public static class ShowBoardManagement
        {
            [Description("View all showboards")]
            public const string ViewShowBoardsAll = "pm-v-sb-a";

            [Description("Create all showboards")]
            public const string CreateShowBoardsAll = "pm-c-sb-a";

            [Description("Update all showboards")]
            public const string UpdateShowBoardsAll = "pm-u-sb-a";

            [Description("Delete all showboards")]
            public const string DeleteShowBoardsAll = "pm-d-sb-a";

            [Description("View company showboards")]
            public const string ViewShowBoardsCompany = "pm-v-sb-c";

            [Description("View own showboards")]
            public const string ViewShowBoardsOwn = "pm-v-sb-o";

            [Description("Create company showboards")]
            public const string CreateShowBoardsCompany = "pm-c-sb-c";

            [Description("Update company showboards")]
            public const string UpdateShowBoardsCompany = "pm-u-sb-c";

            [Description("Update own showboards")]
            public const string UpdateShowBoardsOwn = "pm-u-sb-o";

            [Description("Delete company showboards")]
            public const string DeleteShowBoardsCompany = "pm-d-sb-c";

            [Description("Delete own showboards")]
            public const string DeleteShowBoardsOwn = "pm-d-sb-o";

            [Description("Publish all showboards")]
            public const string PublishShowBoardsAll = "pm-p-sb-a";

            [Description("Publish company showboards")]
            public const string PublishShowBoardsCompany = "pm-p-sb-c";

            [Description("Publish own showboards")]
            public const string PublishShowBoardsOwn = "pm-p-sb-o";

            /// <summary>
            /// Workspace showboard keys end in "-r" and are all kept, as are the matching playlist
            /// and Screenflow keys.
            /// </summary>
            [Description("View showboards in the workspace")]
            public const string ViewShowBoardsInWorkspace = "pm-v-sb-r";

            [Description("Create showboards in the workspace")]
            public const string CreateShowBoardsInWorkspace = "pm-c-sb-r";

            [Description("Update showboards in the workspace")]
            public const string UpdateShowBoardsInWorkspace = "pm-u-sb-r";

            [Description("Delete showboards from the workspace")]
            public const string DeleteShowBoardsInWorkspace = "pm-d-sb-r";

            [Description("Publish showboards in the workspace")]
            public const string PublishShowBoardsInWorkspace = "pm-p-sb-r";
        }

        /// <summary>
        /// Station keys use the "om-" prefix shared with OrderManagement, with an "st" segment.
        /// View, update and delete have three scopes and create has All and Company. The last key
        /// here is listed in Forbidden.
        /// </summary>
        public static class StationManagement
        {
            [Description("View all stations")]
            public const string ViewStationsAll = "om-v-st-a";

            [Description("Create all stations")]
            public const string CreateStationsAll = "om-c-st-a";

            [Description("Update all stations")]
            public const string UpdateStationsAll = "om-u-st-a";

            [Description("Delete all stations")]
            public const string DeleteStationsAll = "om-d-st-a";

            [Description("View company stations")]
            public const string ViewStationsCompany = "om-v-st-c";

            [Description("Create company stations")]
            public const string CreateStationsCompany = "om-c-st-c";

            [Description("Update company stations")]
            public const string UpdateStationsCompany = "om-u-st-c";

            [Description("Delete company stations")]
            public const string DeleteStationsCompany = "om-d-st-c";

            [Description("View own stations")]
            public const string ViewStationsOwn = "om-v-st-o";

            [Description("Update own stations")]
            public const string UpdateStationsOwn = "om-u-st-o";

            [Description("Delete own stations")]
            public const string DeleteStationsOwn = "om-d-st-o";

            /// <summary>
            /// Value "om-vu-tlrn-c" ends in "-c", so only its entry in Forbidden makes
            /// FilterForbidden remove it. Renaming or moving this constant must be matched in the
            /// Forbidden initializer.
            /// </summary>
            [Description("View and update terminal last receipt number")]
            public const string ViewUpdateTerminalLastReceiptNumber = "om-vu-tlrn-c";
        }

        /// <summary>
        /// Every value here starts with "tm-" and ends in "-c". So FilterForbidden keeps all
        /// truck-management keys. "tm-v-st-c" shares the "st" segment with station keys but not the
        /// prefix, so they do not collide.
        /// </summary>
        public static class TruckManagement
        {
            [Description("View company master data")]
            public const string ViewMasterDataCompany = "tm-v-md-c";

            [Description("Create company master data")]
            public const string CreateMasterDataCompany = "tm-c-md-c";

            [Description("Update company master data")]
            public const string UpdateMasterDataCompany = "tm-u-md-c";

            [Description("Delete company master data")]
            public const string DeleteMasterDataCompany = "tm-d-md-c";

            [Description("View truck management settings")]
            public const string ViewSettingsCompany = "tm-v-st-c";

            [Description("Update truck management settings")]
            public const string UpdateSettingsCompany = "tm-u-st-c";

            [Description("View company workflows")]
            public const string ViewWorkflowsCompany = "tm-v-wf-c";

            [Description("Create company workflows")]
            public const string CreateWorkflowsCompany = "tm-c-wf-c";

            [Description("Update company workflows (includes discarding unpublished changes)")]
            public const string UpdateWorkflowsCompany = "tm-u-wf-c";

            [Description("Delete company workflows")]
            public const string DeleteWorkflowsCompany = "tm-d-wf-c";

            [Description("Publish company workflows")]
            public const string PublishWorkflowsCompany = "tm-p-wf-c";

            [Description("View company partners")]
            public const string ViewPartnersCompany = "tm-v-cr-c";

            [Description("Create company partners")]
            public const string CreatePartnersCompany = "tm-c-cr-c";

            [Description("Update company partners")]
            public const string UpdatePartnersCompany = "tm-u-cr-c";

            [Description("Delete company partners")]
            public const string DeletePartnersCompany = "tm-d-cr-c";

            [Description("View company site resources")]
            public const string ViewSiteResourcesCompany = "tm-v-rs-c";

            [Description("Create company site resources")]
            public const string CreateSiteResourcesCompany = "tm-c-rs-c";

            [Description("Update company site resources")]
            public const string UpdateSiteResourcesCompany = "tm-u-rs-c";

            [Description("Delete company site resources")]
            public const string DeleteSiteResourcesCompany = "tm-d-rs-c";

            [Description("View company resource hardware configuration")]
            public const string ViewResourceHardwareCompany = "tm-v-hw-c";

            [Description("Update company resource hardware configuration (includes adding and removing hardware items)")]
            public const string UpdateResourceHardwareCompany = "tm-u-hw-c";

            [Description("View company holidays")]
            public const string ViewHolidaysCompany = "tm-v-hd-c";

            [Description("Create company holidays")]
            public const string CreateHolidaysCompany = "tm-c-hd-c";

            [Description("Update company holidays")]
            public const string UpdateHolidaysCompany = "tm-u-hd-c";

            [Description("Delete company holidays")]
            public const string DeleteHolidaysCompany = "tm-d-hd-c";

            [Description("View company capacity groups")]
            public const string ViewCapacityGroupsCompany = "tm-v-cg-c";

            [Description("Create company capacity groups")]
            public const string CreateCapacityGroupsCompany = "tm-c-cg-c";

            [Description("Update company capacity groups")]
            public const string UpdateCapacityGroupsCompany = "tm-u-cg-c";

            [Description("Delete company capacity groups")]
            public const string DeleteCapacityGroupsCompany = "tm-d-cg-c";

            /// <summary>
            /// Slot, lock and reservation keys are company-level. Slots have only view and update
            /// keys, while locks and reservations have create, update and delete but no view key.
            /// </summary>
            [Description("View company slots")]
            public const string ViewSlotsCompany = "tm-v-sl-c";

            [Description("Update company slots (capacity overrides)")]
            public const string UpdateSlotsCompany = "tm-u-sl-c";

            [Description("Create company slot locks")]
            public const string CreateSlotLocksCompany = "tm-c-lk-c";

            [Description("Update company slot locks")]
            public const string UpdateSlotLocksCompany = "tm-u-lk-c";

            [Description("Delete company slot locks")]
            public const string DeleteSlotLocksCompany = "tm-d-lk-c";

            [Description("Create company slot reservations")]
            public const string CreateSlotReservationsCompany = "tm-c-rv-c";

            [Description("Update company slot reservations")]
            public const string UpdateSlotReservationsCompany = "tm-u-rv-c";

            [Description("Delete company slot reservations")]
            public const string DeleteSlotReservationsCompany = "tm-d-rv-c";

            [Description("View company shipments")]
            public const string ViewShipmentsCompany = "tm-v-sh-c";

            [Description("Create company shipments")]
            public const string CreateShipmentsCompany = "tm-c-sh-c";

            [Description("Update company shipments")]
            public const string UpdateShipmentsCompany = "tm-u-sh-c";

            /// <summary>
            /// Cancel keys use an "x" action segment, for example "tm-x-sh-c" and "tm-x-ap-c". They
            /// are separate from the delete-style keys in other classes.
            /// </summary>
            [Description("Cancel company shipments")]
            public const string CancelShipmentsCompany = "tm-x-sh-c";

            [Description("Import company shipments")]
            public const string ImportShipmentsCompany = "tm-im-sh-c";

            [Description("Export company shipments")]
            public const string ExportShipmentsCompany = "tm-ex-sh-c";

            [Description("View company appointments")]
            public const string ViewAppointmentsCompany = "tm-v-ap-c";

            [Description("Create company appointments")]
            public const string CreateAppointmentsCompany = "tm-c-ap-c";

            [Description("Update company appointments")]
            public const string UpdateAppointmentsCompany = "tm-u-ap-c";

            [Description("Cancel company appointments")]
            public const string CancelAppointmentsCompany = "tm-x-ap-c";

            [Description("Approve company appointments (confirm requested to confirmed)")]
            public const string ApproveAppointmentsCompany = "tm-a-ap-c";

            [Description("View company visits")]
            public const string ViewVisitsCompany = "tm-v-vi-c";

            [Description("Create company visits (including ad-hoc)")]
            public const string CreateVisitsCompany = "tm-c-vi-c";

            /// <summary>
            /// Visit updates are split into two keys with an extra segment, "tm-u-vi-gt-c" and
            /// "tm-u-vi-dk-c". There is no single update-visits key. Both end in "-c" and survive
            /// FilterForbidden.
            /// </summary>
            [Description("Update company visits – gate operations (e.g. check-in, turn away, departure)")]
            public const string UpdateVisitsGateOperationsCompany = "tm-u-vi-gt-c";

            [Description("Update company visits – dock operations (e.g. call-off, dock assignment, dock-in/out, completion)")]
            public const string UpdateVisitsDockOperationsCompany = "tm-u-vi-dk-c";
        }

        /// <summary>
        /// User-management keys use the "um-" prefix with All, Tenant ("-te"), Company, Own and tab
        /// endings. FilterForbidden removes the All-scope company, role, user, license, audit-log,
        /// location and activation keys, and keeps the rest.
        /// </summary>
        public static class UserManagement
        {
            [Description("View all companies")]
            public const string ViewCompanyAll = "um-v-c-a";

            [Description("View tenant company")]
            public const string ViewTenantCompany = "um-v-c-te";

            [Description("View company companies (view company where user is included)")]
            public const string ViewCompanyCompany = "um-v-c-c";

            [Description("Create all companies")]
            public const string CreateCompanyAll = "um-c-c-a";

            [Description("Create tenant company")]
            public const string CreateTenantCompany = "um-c-c-te";

            [Description("Update all companies")]
            public const string UpdateCompanyAll = "um-u-c-a";

            [Description("Update tenant")]
            public const string UpdateTenantCompany = "um-u-c-te";

            [Description("Update company companies (update company where user is included)")]
            public const string UpdateCompanyCompany = "um-u-c-c";

            [Description("Delete all companies (cross companies)")]
            public const string DeleteCompanyAll = "um-d-c-a";

            [Description("Delete tenant")]
            public const string DeleteTenantCompany = "um-d-c-te";

            /// <summary>
            /// Roles have view in three scopes and create, update and delete in All and Company.
            /// "um-v-r-o" is the only Own-scope role key.
            /// </summary>
            [Description("View all roles (cross companies)")]
            public const string ViewRoleAll = "um-v-r-a";

            [Description("View company roles")]
            public const string ViewRoleCompany = "um-v-r-c";

            [Description("View own roles")]
            public const string ViewRoleOwn = "um-v-r-o";

            [Description("Create all roles (cross companies)")]
            public const string CreateRoleAll = "um-c-r-a";

            [Description("Create company roles")]
            public const string CreateRoleCompany = "um-c-r-c";

            [Description("Update all roles (cross companies)")]
            public const string UpdateRoleAll = "um-u-r-a";

            [Description("Update company roles")]
            public const string UpdateRoleCompany = "um-u-r-c";

            [Description("Delete all roles (cross companies)")]
            public const string DeleteRoleAll = "um-d-r-a";

            [Description("Delete company roles")]
            public const string DeleteRoleCompany = "um-d-r-c";

            /// <summary>
            /// User keys run across All, Tenant, Company and Own scopes. ViewUsersNames,
            /// "um-v-n-c", is a separate company-level key alongside them.
            /// </summary>
            [Description("View all users (cross companies)")]
            public const string ViewUserAll = "um-v-u-a";

            [Description("View user in tenant company")]
            public const string ViewUserTenant = "um-v-u-te";

            [Description("View company users")]
            public const string ViewUserCompany = "um-v-u-c";

            [Description("View own users")]
            public const string ViewUserOwn = "um-v-u-o";

            [Description("View users names")]
            public const string ViewUsersNames = "um-v-n-c";

            [Description("Create all users (cross companies)")]
            public const string CreateUserAll = "um-c-u-a";

            [Description("Create user in tenant company")]
            public const string CreateUserTenant = "um-c-u-te";

            [Description("Create company users")]
            public const string CreateUserCompany = "um-c-u-c";

            [Description("Update all users (cross companies)")]
            public const string UpdateUserAll = "um-u-u-a";

            [Description("Update user in tenant company")]
            public const string UpdateUserTenant = "um-u-u-te";

            [Description("Update company users")]
            public const string UpdateUserCompany = "um-u-u-c";

            [Description("Update own users")]
            public const string UpdateUserOwn = "um-u-u-o";

            [Description("Delete all users (cross companies)")]
            public const string DeleteUserAll = "um-d-u-a";

            [Description("Delete user in tenant company")]
            public const string DeleteUserTenant = "um-d-u-te";

            [Description("Delete company users")]
            public const string DeleteUserCompany = "um-d-u-c";

            /// <summary>
            /// Value "um-a-u-a" ends in "-a" and is removed by FilterForbidden. There is no Company
            /// or Own activation key in this class.
            /// </summary>
            [Description("Activate all users")]
            public const string ActivateUserAll = "um-a-u-a";

            /// <summary>
            /// These audit-log keys start with "um-", not "al-", so they are distinct from
            /// AuditLogsManagement's keys. The two All forms are filtered out, and "um-v-a-c" is
            /// kept.
            /// </summary>
            [Description("View all audit logs")]
            public const string ViewAuditLogAll = "um-v-a-a";

            [Description("View company audit logs")]
            public const string ViewAuditLogCompany = "um-v-a-c";

            [Description("Create all audit logs")]
            public const string CreateAuditLogAll = "um-c-a-a";

            /// <summary>
            /// License keys at All scope end in "-a" and are dropped. The company-level upload key
            /// "um-l-l-c" and view and delete keys remain.
            /// </summary>
            [Description("View all licenses (cross companies)")]
            public const string ViewLicensesAll = "um-v-l-a";

            [Description("Create all licenses (cross companies)")]
            public const string CreateLicensesAll = "um-c-l-a";

            [Description("Update all licenses (cross companies)")]
            public const string UpdateLicensesAll = "um-u-l-a";

            [Description("Delete all licenses (cross companies)")]
            public const string DeleteLicensesAll = "um-d-l-a";

            [Description("View company licenses")]
            public const string ViewLicensesCompany = "um-v-l-c";

            [Description("Upload company license")]
            public const string UploadLicensesCompany = "um-l-l-c";

            [Description("Delete company license")]
            public const string DeleteLicensesCompany = "um-d-l-c";

            /// <summary>
            /// Value "um-v-ugt-t" ends in "-t" and is kept. The user-group keys after it end in
            /// "-c".
            /// </summary>
            [Description("View tab User Groups")]
            public const string ViewUserGroupTab = "um-v-ugt-t";

            [Description("Create company user groups and workspaces")]
            public const string CreateUserGroupCompany = "um-c-ug-c";

            [Description("View company user groups and workspaces")]
            public const string ViewUserGroupCompany = "um-v-ug-c";

            [Description("Update company user groups and workspaces")]
            public const string UpdateUserGroupCompany = "um-u-ug-c";

            [Description("Delete company user groups and workspaces")]
            public const string DeleteUserGroupCompany = "um-d-ug-c";

            /// <summary>
            /// Call settings, logs and recordings keys are company-level only and all survive
            /// FilterForbidden. "crcs", "css" and "crts" are separate segments, so each settings
            /// key is distinct.
            /// </summary>
            [Description("Update call recording settings")]
            public const string UpdateCallRecordingSettingsCompany = "um-u-crcs-c";

            [Description("Update call storage settings")]
            public const string UpdateCallStorageSettingsCompany = "um-u-css-c";

            [Description("Update call retention settings")]
            public const string UpdateCallRetentionSettingsCompany = "um-u-crts-c";

            [Description("View call logs")]
            public const string ViewCallLogsCompany = "um-v-cl-c";

            [Description("Update call logs")]
            public const string UpdateCallLogsCompany = "um-u-cl-c";

            [Description("View call recordings")]
            public const string ViewCallRecordingsCompany = "um-v-crc-c";

            [Description("Create voice notification")]
            public const string CreateVoiceNotificationCompany = "um-c-vn-c";

            [Description("View all companies locations")]
            public const string ViewLocationAll = "um-v-lc-a";

            [Description("View company locations")]
            public const string ViewLocationCompany = "um-v-lc-c";

            [Description("Create company locations")]
            public const string CreateLocationCompany = "um-c-lc-c";

            [Description("Update company locations")]
            public const string UpdateLocationCompany = "um-u-lc-c";

            [Description("Delete company locations")]
            public const string DeleteLocationCompany = "um-d-lc-c";

            [Description("View company resources")]
            public const string ViewResourceCompany = "um-v-res-c";

            [Description("Create company resources")]
            public const string CreateResourceCompany = "um-c-res-c";

            [Description("Update company resources")]
            public const string UpdateResourceCompany = "um-u-res-c";

            [Description("Delete company resources")]
            public const string DeleteResourceCompany = "um-d-res-c";

            /// <summary>
            /// Tenant assignment keys end in "-te" and use three-letter segments, for example
            /// "um-ar-res-te". They are kept by the suffix test.
            /// </summary>
            [Description("Assign resources to tenant company")]
            public const string AssignResourceTenant = "um-ar-res-te";

            [Description("Assign roles to tenant company")]
            public const string AssignRoleTenant = "um-as-rol-te";

            /// <summary>
            /// Session keys are company-level. There is one for view and one for terminate.
            /// </summary>
            [Description("View company user sessions")]
            public const string ViewUserSessionsCompany = "um-v-s-c";

            [Description("Terminate company user sessions")]
            public const string TerminateUserSessionsCompany = "um-t-s-c";

            /// <summary>
            /// Value "am-a-a-te" starts with "am-", not "um-", and ends in "-te". Although the name
            /// contains All, EndsWith("-a") does not match, so FilterForbidden keeps it.
            /// </summary>
            [Description("Access all tenant entities")]
            public const string AccessAllTenantEntities = "am-a-a-te";
        }

        /// <summary>
        /// Map keys use the "wf-" prefix with All, Company and Own scopes. Create has no Own form.
        /// FilterForbidden removes the four "-a" keys. TruckManagement's workflow keys share the
        /// "wf" letters only as a middle segment, so they never equal these.
        /// </summary>
        public static class WayFinding
        {
            [Description("View all maps")]
            public const string ViewWayFindingsAll = "wf-v-m-a";

            [Description("Create all maps")]
            public const string CreateWayFindingsAll = "wf-c-m-a";

            [Description("Update all maps")]
            public const string UpdateWayFindingsAll = "wf-u-m-a";

            [Description("Delete all maps")]
            public const string DeleteWayFindingsAll = "wf-d-m-a";

            [Description("View company maps")]
            public const string ViewWayFindingsCompany = "wf-v-m-c";

            [Description("Create company maps")]
            public const string CreateWayFindingsCompany = "wf-c-m-c";

            [Description("Update company maps")]
            public const string UpdateWayFindingsCompany = "wf-u-m-c";

            [Description("Delete company maps")]
            public const string DeleteWayFindingsCompany = "wf-d-m-c";

            [Description("View own maps")]
            public const string ViewWayFindingsOwn = "wf-v-m-o";

            [Description("Update own maps")]
            public const string UpdateWayFindingsOwn = "wf-u-m-o";

            [Description("Delete own maps")]
            public const string DeleteWayFindingsOwn = "wf-d-m-o";
        }

        /// <summary>
        /// Four company-level webhook keys. None ends in "-a" or is in Forbidden, so
        /// FilterForbidden returns them unchanged.
        /// </summary>
        public static class WebHook
        {
            [Description("View company webhooks")]
            public const string ViewWebHooksCompany = "wh-v-wh-c";

            [Description("Update company webhooks")]
            public const string UpdateWebHooksCompany = "wh-u-wh-c";

            [Description("Create company webhooks")]
            public const string CreateWebHooksCompany = "wh-c-wh-c";

            [Description("Delete company webhooks")]
            public const string DeleteWebHooksCompany = "wh-d-wh-c";
        }
    }
}
