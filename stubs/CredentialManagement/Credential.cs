// Stand-in for CredentialManagement.Credential (Windows credential store wrapper). There is no
// credential store here, so Load finds nothing and the callers fall back to their defaults.
namespace CredentialManagement
{
    public class Credential
    {
        public string Target { get; set; }
        public CredentialType Type { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Reads the credential stored for Target; the stand-in has no store and returns false.
        /// </summary>
        public bool Load()
        {
            return false;
        }
    }
}
