/*
 * Outcome kind for one entity; Created is 0, so an unset value reads as Created.
 */
namespace GalraNo.Common.Models.Enums
{
    public enum CreateOrUpdateResult
    {
        Created = 0,
        Updated = 1,
        Skipped = 2
    }
}
