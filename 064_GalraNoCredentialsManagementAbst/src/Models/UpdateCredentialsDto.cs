/*
 * Update payload adding secret, Teams connection string and delegation flag; unlike creation, it
 * has no type or category.
 */
namespace GalraNo.CredentialsManagement.Abstractions.Models;

public sealed class UpdateCredentialsDto : CredentialsProperties
{
    public string? Secret { get; set; }
    public string? TeamsConnectionString { get; set; }
    public bool IsDelegated { get; set; }
}
