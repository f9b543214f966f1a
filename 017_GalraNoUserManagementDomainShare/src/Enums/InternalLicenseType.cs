/*
 * Identifies internal license products. Each member's Display attribute names an entry in the
 * Localization resource type, and that entry gives the member's label.
 */
using System.ComponentModel.DataAnnotations;

namespace GalraNo.UserManagement.Domain.Shared.Enums
{
    public enum InternalLicenseType
    {
        /// <summary>
        /// Sense is 0, so a default-initialized value is Sense.
        /// </summary>
        [Display(ResourceType = typeof(Localization), Name = "Sense")]
        Sense = 0,

        [Display(ResourceType = typeof(Localization), Name = "View")]
        View = 1,

        /// <summary>
        /// Plugin values start at 10, leaving 2 to 9 unassigned between the base products and the
        /// plugins.
        /// </summary>
        [Display(ResourceType = typeof(Localization), Name = "PluginWayFinding")]
        PluginWayFinding = 10,

        [Display(ResourceType = typeof(Localization), Name = "PluginRoomBooking")]
        PluginRoomBooking = 11,

        [Display(ResourceType = typeof(Localization), Name = "PluginRecognition")]
        PluginRecognition = 12,

        [Display(ResourceType = typeof(Localization), Name = "PluginEReceptionist")]
        PluginEReceptionist = 13,

        [Display(ResourceType = typeof(Localization), Name = "PluginPickUp")]
        PluginPickUp = 14,

        [Display(ResourceType = typeof(Localization), Name = "PluginAuditLog")]
        PluginAuditLog = 15
    }
}
