/*
 * Holds three strings for an email: a subject, template text and a location.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class OutlookEmailTemplateDto
{
    public string Subject { get; set; }

    public string Template { get; set; }

    public string Location { get; set; }
}
