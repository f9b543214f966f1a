/*
 * Single-string wrapper carrying a Link value.
 */
namespace GalraNo.UserManagement.Models;

public class AuthLinkDto
{
    public string Link { get; set; }
}
