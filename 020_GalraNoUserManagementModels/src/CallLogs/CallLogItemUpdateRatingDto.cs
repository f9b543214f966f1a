/*
 * Holds the single integer rating sent to change a call log item's rating.
 */
namespace GalraNo.UserManagement.Models.CallLogs;

public sealed class CallLogItemUpdateRatingDto
{
    public int Rating { get; set; }
}
