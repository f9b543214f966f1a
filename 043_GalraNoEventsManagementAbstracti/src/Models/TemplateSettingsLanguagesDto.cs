/*
 * Carries only an array of language strings.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class TemplateSettingsLanguagesDto
{
    public string[] Languages { get; set; }
}
