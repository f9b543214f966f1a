/*
 * Holds a default language string and an array of supported language strings.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class TemplateSettingsDto
{
    public string DefaultLanguage { get; set; }

    public string[] SupportedLanguages { get; set; }
}
