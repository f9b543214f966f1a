/*
 * Immutable holder of one link string, set only by its constructor.
 */
namespace GalraNo.CredentialsManagement.Abstractions.Models;

public class AuthLinkDto
{
    public AuthLinkDto(string link)
    {
        Link = link;
    }
    
    public string Link { get; }
}
