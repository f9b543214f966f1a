/*
 * Immutable result telling whether an installer was executed, set once in the constructor.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class UpdateResult
    {
        public UpdateResult(bool installerWasExecuted)
        {
            InstallerWasExecuted = installerWasExecuted;
        }

        public bool InstallerWasExecuted { get; }
    }
}
