/*
 * Parameters of the second global.login call; Password carries the hash built from the challenge,
 * not the plain password.
 */
namespace RALDATIA.Integrations.Dahua.Dto
{
    public class LoginRequest
    {
        public string UserName { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string ClientType { get; set; } = "Web3.0";
        public string AuthorityType { get; set; } = "Default";
        public string PasswordType { get; set; } = "Default";
    }
}
