/*
 * Challenge values from the first login reply, fed into the password hash.
 */
namespace RALDATIA.Integrations.Dahua.Dto
{
    public class LoginChallengeResponse
    {
        public string? Random { get; set; }
        public string? Realm { get; set; }
    }
}
