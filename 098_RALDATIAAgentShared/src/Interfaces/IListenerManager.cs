/*
 * Declares one method to request that listening start.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public interface IListenerManager
{
    void RequestToListen();
}
