/*
 * Abstract base holding Language and Key for help link types, so only derived classes can be
 * instantiated.
 */
namespace GalraNo.UserManagement.Models.HelpLinks;

public abstract class HelpLinkPropertiesDto
{
    public string Language { get; set; }

    public string Key { get; set; }
}
