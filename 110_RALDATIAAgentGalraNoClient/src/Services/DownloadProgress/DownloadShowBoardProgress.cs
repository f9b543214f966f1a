/*
 * Top-level progress for a show board. It sums its own files, each project tree and each playlist
 * tree, plus one step for the playlist DTO. Nested playlists and projects bring their own files
 * and children. Every node is wired through OnProgressChanged, so one Changed subscription here
 * observes the whole tree. Lists are replaced wholesale by the Set methods, which clear earlier
 * entries first.
 */
namespace RALDATIA.Agent.GalraNoClient.Services.DownloadProgress

{
    public class DownloadShowBoardProgress : DownloadProgressWithFilesBase

    {
        private readonly Dictionary<Guid, DownloadProjectProgress> _projectsToDownload = new();
        private readonly Dictionary<Guid, DownloadPlaylistProgress> _playlistsToDownload = new();
        private bool _playlistDtoReceived;

        public bool PlaylistDtoReceived
        {
            get => _playlistDtoReceived;
            set
            {
                _playlistDtoReceived = value;
                FireChanged();
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an id not registered by SetProjects.
        /// </summary>
        public DownloadProjectProgress GetProjectProgress(Guid projectId)

        {
            return _projectsToDownload[projectId];
        }

        /// <summary>
        /// Throws KeyNotFoundException for an id not registered by SetPlaylists.
        /// </summary>
        public DownloadPlaylistProgress GetPlaylistProgress(Guid projectId)

        {
            return _playlistsToDownload[projectId];
        }

        /// <summary>
        /// Duplicate ids are skipped, so each project is counted once.
        /// </summary>
        public void SetProjects(Guid[] projectsIds)

        {
            _projectsToDownload.Clear();

            foreach (Guid projectId in projectsIds)

            {
                if (_projectsToDownload.ContainsKey(projectId))

                {
                    continue;
                }

                DownloadProjectProgress progress = new DownloadProjectProgress();
                progress.Changed += OnProgressChanged;
                _projectsToDownload.Add(projectId, progress);
            }
        }

        /// <summary>
        /// Each new playlist starts with five placeholder files, 16 steps, until its own SetFiles
        /// runs.
        /// </summary>
        public void SetPlaylists(Guid[] playlistsIds)

        {
            _playlistsToDownload.Clear();

            foreach (Guid projectId in playlistsIds)

            {
                if (_playlistsToDownload.ContainsKey(projectId))

                {
                    continue;
                }

                DownloadPlaylistProgress progress = new DownloadPlaylistProgress();
                progress.Changed += OnProgressChanged;
                _playlistsToDownload.Add(projectId, progress);
            }
        }

        /// <summary>
        /// After SetFiles with an empty array, one project and no playlists, the maximum is 0 + 17
        /// + 0 + 1 = 18.
        /// </summary>
        public override int GetMaximum()
            => FilesToDownload.Sum(x => x.Value.GetMaximum())
               + _projectsToDownload.Sum(x => x.Value.GetMaximum())
               + _playlistsToDownload.Sum(x => x.Value.GetMaximum())
               + 1;

        public override int GetValue()
            => FilesToDownload.Sum(x => x.Value.GetValue())
               + _projectsToDownload.Sum(x => x.Value.GetValue())
               + _playlistsToDownload.Sum(x => x.Value.GetValue())
               + (PlaylistDtoReceived ? 1 : 0);
    }
}
