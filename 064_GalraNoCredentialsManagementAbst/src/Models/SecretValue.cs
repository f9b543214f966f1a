/*
 * Wraps a single nullable secret string, so the value may be absent.
 */
namespace GalraNo.CredentialsManagement.Abstractions.Models;

public class SecretValue
{
    public string? Value { get; set; }
}
