/*
 * Declares a queue of file ids to print: store, remove, list.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public interface IPrintQueueRepository
{
    bool Store(Guid fileId);

    void Remove(Guid fileId);

    Guid[] GetFilesIds();
}
