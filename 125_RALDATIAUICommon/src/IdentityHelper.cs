using System.Security.Principal;

namespace RALDATIA.UI.Common
{
    public static class IdentityHelper
    {
        /// <summary>
        /// True when the process runs with the rights of the local Administrators group (elevated).
        /// </summary>
        public static bool IsCurrentUserAdmin()
        {
            using var identity = WindowsIdentity.GetCurrent();
            return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
