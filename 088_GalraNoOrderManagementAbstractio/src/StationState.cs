/*
 * Station states; with no explicit values WithErrors is 0, so it is the default of any unset
 * field.
 */
namespace GalraNo.OrderManagement.Abstractions.Models
{
    public enum StationState
    {
        WithErrors,
        Enabled,
        Disabled
    }
}
