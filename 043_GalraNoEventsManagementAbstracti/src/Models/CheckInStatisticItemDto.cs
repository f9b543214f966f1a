namespace GalraNo.EventsManagement.Abstractions.Models;

/// <summary>
/// Item on chart with checkedin visitors counts
/// </summary>
public sealed class CheckInStatisticItemDto
{
    /// <summary>
    /// Visit type id
    /// </summary>
    public Guid? VisitTypeId { get; set; }

    /// <summary>
    /// Visit type name
    /// </summary>
    public string VisitTypeName { get; set; }

    /// <summary>
    /// Count of checkedin visitors
    /// </summary>
    public int Count { get; set; }
}
