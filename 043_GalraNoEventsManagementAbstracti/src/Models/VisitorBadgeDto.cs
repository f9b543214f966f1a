/*
 * Holds badge text and an error message string for a visitor badge.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorBadgeDto
{
    public string ErrorMessage { get; set; }

    public string BadgeText { get; set; }
}
