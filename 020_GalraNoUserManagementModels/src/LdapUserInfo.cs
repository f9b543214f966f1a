/*
 * Immutable user details whose get-only properties are set once by the constructor. Groups keeps a
 * reference to the caller's array rather than a copy.
 */
namespace GalraNo.UserManagement.Models;

public class LdapUserInfo
{
    public string FirstName { get; }
    public string LastName { get; }
    public string[] Groups { get; }

    public LdapUserInfo(string firstName, string lastName, string[] groups)
    {
        FirstName = firstName;
        LastName = lastName;
        Groups = groups;
    }
}
