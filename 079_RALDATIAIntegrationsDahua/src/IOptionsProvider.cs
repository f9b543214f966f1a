/*
 * Settings for the Dahua provider; Reset is called when device variables or credentials change.
 */
using RALDATIA.Integrations.Common;

namespace RALDATIA.Integrations.Dahua
{
    public interface IOptionsProvider
    {
        ICredentialsProvider GetCredentialsProvider();
        int GetExternalAccessDuration();

        void Reset();
    }
}
