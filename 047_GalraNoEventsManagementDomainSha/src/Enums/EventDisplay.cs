/*
 * Display-timing options; the numbers are explicit, so Never (0) is the default value.
 */
namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    public enum EventDisplay
    {
        Never = 0,
        WholeDay = 1,
        OneHourBefore = 2,
        TwoHourBefore = 3,
        FourHourBefore = 4,
        EightHourBefore = 5,
        Custom = 6
    }

}
