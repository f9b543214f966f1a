namespace GalraNo.UserManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Implicit values: ExternalProvider is 0 and the default.
    /// </summary>
    public enum AuthCodeType
    {
        ExternalProvider,
        Next,

        /// <summary>
        /// Code that carries user name, location, role and feature.
        /// </summary>
        UserNameLocationRoleFeature
    }
}
