/*
 * Holds the key strings for user sync settings as constants, so code that references them compiles
 * the values in.
 */
namespace GalraNo.UserManagement.Domain.Shared
{
    public static class UsersSyncSettingKeys
    {
        /// <summary>
        /// Each constant is the exact key string, so renaming a member leaves the key itself
        /// unchanged.
        /// </summary>
        public const string UsersMapping = "USERS_MAPPING";

        public const string UsersGroupFilter = "USERS_GROUP_FILTER";

        public const string UsersAdditionalFilter = "USERS_ADDITIONAL_FILTER";

        public const string UsersRoleGroupAssignment = "USERS_ROLE_GROUP_ASSIGMENT";

        public const string UsersDefaultPasswordField = "USERS_DEFAULT_PASSWORD_FIELD";
    }
}
