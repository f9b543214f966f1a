/*
 * Carries a read-only flag telling event handlers whether a new version exists.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public class NewVersionAvailableEventArgs : EventArgs
{
    public NewVersionAvailableEventArgs(bool newVersionAvailable)
    {
        NewVersionAvailable = newVersionAvailable;
    }

    public bool NewVersionAvailable { get; }
}
