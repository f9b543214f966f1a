/*
 * Tracks one project: its files, two steps for receiving the project DTO and its config, and a
 * progress tree per way-finding. Way-finding changes bubble up through OnProgressChanged.
 */
namespace RALDATIA.Agent.GalraNoClient.Services.DownloadProgress

{
    public class DownloadProjectProgress : DownloadProgressWithFilesBase

    {
        private readonly Dictionary<Guid, DownloadWayFindingProgress> _wayFindingsToDownload = new();
        private bool _projectDtoReceived;
        private bool _projectConfigReceived;

        public bool ProjectDtoReceived
        {
            get => _projectDtoReceived;
            set
            {
                _projectDtoReceived = value;
                FireChanged();
            }
        }

        public bool ProjectConfigReceived
        {
            get => _projectConfigReceived;
            set
            {
                _projectConfigReceived = value;
                FireChanged();
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an id not passed to the last SetWayFindings call.
        /// </summary>
        public DownloadWayFindingProgress GetFindingProgress(Guid id)

        {
            return _wayFindingsToDownload[id];
        }

        /// <summary>
        /// A fresh project reports 15 placeholder file steps plus 2, giving 17, before any
        /// way-findings are added.
        /// </summary>
        public override int GetMaximum()
            => FilesToDownload.Sum(x => x.Value.GetMaximum())
               + 2
               + _wayFindingsToDownload.Sum(x => x.Value.GetMaximum());

        public override int GetValue()
            => FilesToDownload.Sum(x => x.Value.GetValue())
               + (ProjectDtoReceived ? 1 : 0)
               + (ProjectConfigReceived ? 1 : 0)
               + _wayFindingsToDownload.Sum(x => x.Value.GetValue());

        public void SetWayFindings(Guid[] ids)

        {
            _wayFindingsToDownload.Clear();

            // Distinct keeps Add from throwing on repeated ids. Each way-finding adds 16 to the
            // maximum until its own files are set.
            foreach (Guid id in ids.Distinct().ToArray())

            {
                DownloadWayFindingProgress progress = new DownloadWayFindingProgress();
                progress.Changed += OnProgressChanged;
                _wayFindingsToDownload.Add(id, progress);
            }
        }
    }
}
