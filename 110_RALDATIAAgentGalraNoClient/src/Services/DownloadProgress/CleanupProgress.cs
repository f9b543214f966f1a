/*
 * A single-step progress item: the maximum is 1, and the value goes from 0 to 1 when Done is
 * called, which also raises Changed.
 */
namespace RALDATIA.Agent.GalraNoClient.Services.DownloadProgress

{
    public class CleanupProgress : DownloadProgressBase

    {
        private bool _done;

        public void Done()

        {
            _done = true;
            FireChanged();
        }

        public override int GetMaximum()
            => 1;

        public override int GetValue()
            => _done ? 1 : 0;
    }
}
