/*
 * Parameters of the first global.login call, naming the user; Password stays empty.
 */
namespace RALDATIA.Integrations.Dahua.Dto
{
    public class LoginChallengeRequest
    {
        public string UserName { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string ClientType { get; set; } = "Web3.0";
    }
}
