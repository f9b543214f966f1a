// Stand-in for CredentialManagement.CredentialType (Windows credential types).
namespace CredentialManagement
{
    public enum CredentialType
    {
        None = 0,
        Generic = 1,
        DomainPassword = 2,
        DomainCertificate = 3,
        DomainVisiblePassword = 4,
    }
}
