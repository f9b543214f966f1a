/*
 * Declares file-backed storage of objects of type T, keyed by id.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public interface IObjectsRepository<T>
{
    void StoreToFile(Guid id, T ob);

    T? LoadFromFile(Guid id);

    void Delete(Guid id);

    Guid[] GetObjectsIds();
}
