/*
 * Declares the shared repository contract: initialize, remove by id, and list ids.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public interface IBaseRepository
{
    void Initialize();

    void Remove(Guid id);

    Guid[] GetIds();
}
