/*
 * Supplies the username and password that DynamicAuthHandler encodes for Basic authentication.
 */
namespace RALDATIA.Integrations.Common;

public interface ICredentialsProvider
{
  Task<(string username, string password)> GetCredentials(CancellationToken cancellationToken);
}
