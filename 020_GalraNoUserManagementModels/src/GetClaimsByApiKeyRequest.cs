/*
 * Request carrying one API key string.
 */
namespace GalraNo.UserManagement.Models;

public class GetClaimsByApiKeyRequest
{
    public string ApiKey { get; set; }
}
