/*
 * Tracks one way-finding: its files plus one step for the way-finding DTO. A fresh instance
 * reports a maximum of 16 and a value of 0. Setting the flag raises Changed even if its value is
 * unchanged.
 */
namespace RALDATIA.Agent.GalraNoClient.Services.DownloadProgress
{
    public class DownloadWayFindingProgress : DownloadProgressWithFilesBase

    {
        private bool _wayFindingDtoReceived;

        public bool WayFindingDtoReceived
        {
            get => _wayFindingDtoReceived;
            set
            {
                _wayFindingDtoReceived = value;
                FireChanged();
            }
        }


        public override int GetMaximum()
            => FilesToDownload.Sum(x => x.Value.GetMaximum()) + 1;

        public override int GetValue()
            => FilesToDownload.Sum(x => x.Value.GetValue()) + (WayFindingDtoReceived ? 1 : 0);
    }
}
