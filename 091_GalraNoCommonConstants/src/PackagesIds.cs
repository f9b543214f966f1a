/*
 * Fixed identifiers for installable packages, grouped as players, renderer, plugin and MDQ. Each
 * Guid.Parse runs once during static initialization, so a malformed literal would throw
 * TypeInitializationException on first use of the class.
 */
using System;

namespace GalraNo.Common.Constants
{
    public static class PackagesIds
    {
        /// <summary>
        /// Player Packages
        /// </summary>
        public static readonly Guid PlayerWindows = Guid.Parse("25DCFE22-B547-4E54-9661-E39BF76C134B");
        /// <summary>
        /// Guid.Parse accepts the hyphenated 8-4-4-4-12 form regardless of letter case.
        /// </summary>
        public static readonly Guid PlayerWindowsZip = Guid.Parse("03C938A2-6F55-46A8-81EE-7EA7BD784BFB");
        public static readonly Guid PlayerAndroid = Guid.Parse("93AFEDD7-4C9F-404C-A7E4-FA613EAED6BC");

        /// <summary>
        /// Renderer Packages
        /// </summary>
        public static readonly Guid Renderer = Guid.Parse("6DD22E72-8032-456A-B298-52774343AB7D");

        /// <summary>
        /// Plugin Package
        /// </summary>
        public static readonly Guid OutlookPlugin = Guid.Parse("E23A6358-112E-41E7-BE5A-304B2DBC1890");

        /// <summary>
        /// MDQ Packages
        /// </summary>
        public static readonly Guid PlayerMdq = Guid.Parse("4F34937F-4C07-4E25-80E9-ED6245BFEB99");
    }
}
