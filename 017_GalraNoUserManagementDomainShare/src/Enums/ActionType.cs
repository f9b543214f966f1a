/*
 * Lists the kinds of user and system actions, numbered from one upward in the order they are
 * declared.
 */
namespace GalraNo.UserManagement.Domain.Shared.Enums
{
    public enum ActionType
    {
        /// <summary>
        /// Starting at 1 leaves 0 unused, so a default-initialized value matches no member.
        /// </summary>
        LogOnAttemptSuccess = 1,
        /// <summary>
        /// Each later member takes the previous value plus one, so inserting or reordering members
        /// shifts the number of every member after it.
        /// </summary>
        CreateUser,
        EditUser,
        DeleteUser,
        CreateDevice,
        EditDevice,
        DeleteDevice,
        ActivateDevice,
        DeactivateDevice,
        CreateDeviceHardware,
        EditDeviceHardware,
        DeleteDeviceHardware,
        CreateProject,
        EditProject,
        EditProjectContent,
        DeleteProject,
        PublishProject,
        CreateEvent,
        EditEvent,
        DeleteEvent,
        CreateVisitor,
        EditVisitor,
        DeleteVisitor,
        SendInvitations,
        UploadContacts,
        FileUpload,
        /// <summary>
        /// This member is 27, because values follow list order and not its pairing with
        /// LogOnAttemptSuccess.
        /// </summary>
        LogOnAttemptFailed,
        CreatePlaylist,
        DeletePlaylist,
        EditPlaylist,
        PublishPlaylist,
        RebootDevice,
        CreateShowBoard,
        DeleteShowBoard,
        EditShowBoard,
        PublishShowBoard,
        CreateContact,
        DeleteContact,
        UpdateContact,
        DeleteEventVisitor,
        UploadVisitors,
        CreateWayFinding,
        UpdateWayFinding,
        DeleteWayFinding,
        PublishWayFinding,
        DeleteAllVisitors,
        DeleteAllEventVisitors,
        AddEventVisitors,
        LogOutAttemptSuccess,
        PriorityContentCreated,
        PriorityContentUpdated,
        PriorityContentDeleted,
        PluginLicenseCreated,
        PluginLicenseUpdated,
        PluginLicenseDeleted,
        ResetDeviceMonitors,
        EventVisitorAdded,
        RestartPlayer,
        ImportAdUsersToContacts,
        ImportAdUsersToVisitors,
        /// <summary>
        /// ImportUsers is 61, the highest value in the list.
        /// </summary>
        ImportUsers
    }
}
