/*
 * Params of the second login reply; DahuaClient reads none of them.
 */
namespace RALDATIA.Integrations.Dahua.Dto
{
    public class LoginResponse
    {
        public int KeepAliveInterval { get; set; }
    }
}
