/*
 * Two timing ints that share their names with the nullable MFA fields of TokenDto.
 */
namespace GalraNo.UserManagement.Models;

public class MfaResendResultDto
{
    public int ResendAfter { get; set; }
    public int ChallengeExpiresIn { get; set; }
}
