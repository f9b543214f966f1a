/*
 * Sort fields whose display names are looked up on the Localization resource type, with each Name
 * used as a resource key rather than as shown text. The values run from OrderId as 0 to
 * ContentType as 4.
 */
using System.ComponentModel.DataAnnotations;

namespace GalraNo.DeviceManagement.Abstractions.Enums
{
    public enum OrderByField
    {
        [Display(Name = "OrderId", ResourceType = typeof(Localization))]
        OrderId, 

        [Display(Name = "Group", ResourceType = typeof(Localization))]
        Group,
        
        [Display(Name = "Device", ResourceType = typeof(Localization))]
        Device,

        [Display(Name = "FileName", ResourceType = typeof(Localization))]
        FileName,

        [Display(Name = "ContentType", ResourceType = typeof(Localization))]
        ContentType,
    }
}
