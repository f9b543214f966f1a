/*
 * Adds the link Value to the Language and Key inherited from HelpLinkPropertiesDto.
 */
namespace GalraNo.UserManagement.Models.HelpLinks;

public sealed class CreateHelpLinkDto : HelpLinkPropertiesDto
{
    public string Value { get; set; }
}
