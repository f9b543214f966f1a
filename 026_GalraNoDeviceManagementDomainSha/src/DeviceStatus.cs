/*
 * Device connection and power states; the Display attributes tie each state to a localized name in
 * the Localization resources.
 */
using System.ComponentModel.DataAnnotations;

namespace GalraNo.DeviceManagement.Domain.Shared.Enums
{
    public enum DeviceStatus
    {
        /// <summary>
        /// Name is looked up as a static property of that name on the Localization resource type.
        /// </summary>
        [Display(Name = nameof(Localization.NotActivated), ResourceType = typeof(Localization))]
        NotActivated=0,
        [Display(Name =nameof(Localization.Offline), ResourceType = typeof(Localization))]
        Offline = 1,
        [Display(Name = nameof(Localization.Online), ResourceType = typeof(Localization))]
        Online = 2,
        [Display(Name = nameof(Localization.OnlineWithErrors), ResourceType = typeof(Localization))]
        OnlineWithErrors = 3,
        [Display(Name = nameof(Localization.OnlineWithWarnings), ResourceType = typeof(Localization))]
        OnlineWithWarnings = 4,
        [Display(Name = nameof(Localization.SleepMode), ResourceType = typeof(Localization))]
        SleepMode = 5,
        [Display(Name = nameof(Localization.TurnedOff), ResourceType = typeof(Localization))]
        TurnedOff = 6,
        /// <summary>
        /// Expired has no Display attribute, so code reading one for display finds none for this
        /// value.
        /// </summary>
        Expired = 7,

        // Name the agent uses for the same status.
        Sleeping = SleepMode
    }
}
