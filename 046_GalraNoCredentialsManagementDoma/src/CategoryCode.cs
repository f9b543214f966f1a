/*
 * Categories stored as integers; NotUsed is zero, TeamsCalls one, TeamsMessages six.
 */
namespace GalraNo.CredentialsManagement.Domain.Shared.Enums
{
    public enum CategoryCode
    {
        NotUsed = 0,
        TeamsCalls,
        Users,
        Calendars,
        Sharepoint,
        OneDrive,
        TeamsMessages,
    }
}
