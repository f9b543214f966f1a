/*
 * Carries the created auth code back as one string.
 */
namespace GalraNo.UserManagement.Models;

public class CreateAuthCodeResultDto
{
    public string Code { get; set; }
}
