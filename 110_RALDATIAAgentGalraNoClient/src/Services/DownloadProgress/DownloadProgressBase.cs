/*
 * Base for progress nodes. Subclasses report a maximum and a current value and call FireChanged
 * when either moves. OnProgressChanged is the handler parents attach to children: it re-raises the
 * child's event with the original sender and args.
 */
using RALDATIA.Agent.Shared.Interfaces;

namespace RALDATIA.Agent.GalraNoClient.Services.DownloadProgress

{
    public abstract class DownloadProgressBase : IDownloadProgress

    {
        public abstract int GetMaximum();
        public abstract int GetValue();


        public event EventHandler<EventArgs> Changed;

        protected void FireChanged()

        {
            Changed?.Invoke(this, new EventArgs());
        }
        
        protected void OnProgressChanged(object? sender, EventArgs e)

        {
            Changed?.Invoke(sender, e);
        }
    }
}
