/*
 * Bundles client id, optional secret and URL; ClientId and Url stay null until assigned.
 */
namespace GalraNo.CredentialsManagement.Abstractions.Models;

public class CredentialsAuthDataDto
{
    public string ClientId { get; set; } = null!;
    public string? Secret { get; set; }
    public string Url { get; set; } = null!;
}
