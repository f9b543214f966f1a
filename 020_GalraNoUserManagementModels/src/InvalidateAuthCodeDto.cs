/*
 * Names one auth code, by its string.
 */
namespace GalraNo.UserManagement.Models;

public class InvalidateAuthCodeDto
{
    public string Code { get; set; }
}
