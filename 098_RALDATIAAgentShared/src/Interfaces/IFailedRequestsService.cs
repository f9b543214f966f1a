/*
 * Declares a failed-request store that can be loaded, started, shut down, added to and cleared.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public interface IFailedRequestsService
{
    void ReadStoredData();

    void Start();

    void Shutdown();

    Guid AddRequest(bool post, string url, object data, bool imp);

    void ClearRequests();
}
