/*
 * Carries only the new Value, without the Language or Key that CreateHelpLinkDto has.
 */
namespace GalraNo.UserManagement.Models.HelpLinks;

public sealed class UpdateHelpLinkDto
{
    public string Value { get; set; }
}
