/*
 * Empty class with no members, so only its type carries any meaning.
 */
namespace RALDATIA.Messages;

public class CredentialsUpdatedMessage
{
}
