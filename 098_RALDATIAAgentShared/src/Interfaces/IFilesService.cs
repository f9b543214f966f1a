/*
 * Declares fetching a preview stream for a file by id.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public interface IFilesService
{
    Task<Stream> GetFilePreviewStream(Guid id, CancellationToken cancellationToken);
}
