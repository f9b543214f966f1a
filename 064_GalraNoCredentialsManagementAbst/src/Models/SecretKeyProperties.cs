/*
 * Identifies a secret by credentials id, path and key; Path and Key stay null until assigned.
 */
namespace GalraNo.CredentialsManagement.Abstractions.Models;

public class SecretKeyProperties
{
    public Guid CredentialsId { get; set; }
    public string Path { get; set; } = null!;
    public string Key { get; set; } = null!;
}
