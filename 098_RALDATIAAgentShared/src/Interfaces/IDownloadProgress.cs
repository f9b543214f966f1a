/*
 * Reports download progress as a value over a maximum, with a Changed event.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public interface IDownloadProgress
{
    event EventHandler<EventArgs> Changed;

    int GetMaximum();
    int GetValue();
}
