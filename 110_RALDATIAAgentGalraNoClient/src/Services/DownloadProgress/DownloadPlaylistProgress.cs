/*
 * Sums a playlist's progress as a tree. It counts its own files, per-project trees and child
 * playlist trees, plus one step for receiving the playlist DTO. Children are subscribed through
 * OnProgressChanged, so a listener on this node also hears every nested change, with the changed
 * child as sender. GetMaximum and GetValue walk the tree on each call. Until SetFiles runs, the
 * inherited five placeholder files count toward the totals.
 */
namespace RALDATIA.Agent.GalraNoClient.Services.DownloadProgress

{
    public class DownloadPlaylistProgress : DownloadProgressWithFilesBase

    {
        private readonly Dictionary<Guid, DownloadProjectProgress> _projectsToDownload = new();
        private readonly Dictionary<Guid, DownloadPlaylistProgress> _childPlaylistsToDownload = new();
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
        /// Throws KeyNotFoundException for an id not registered by the last SetProjects call.
        /// </summary>
        public DownloadProjectProgress GetProjectProgress(Guid projectId)

        {
            return _projectsToDownload[projectId];
        }

        public DownloadPlaylistProgress GetChildPlaylistProgress(Guid playlistId)

        {
            return _childPlaylistsToDownload[playlistId];
        }

        /// <summary>
        /// A fresh instance has 5 placeholder files of 3 steps each plus 1 for the DTO, so it
        /// reports 16 with no projects or children.
        /// </summary>
        public override int GetMaximum()
            => FilesToDownload.Sum(x => x.Value.GetMaximum())
               + _projectsToDownload.Sum(x => x.Value.GetMaximum())
               + 1
               + _childPlaylistsToDownload.Sum(x => x.Value.GetMaximum());

        public override int GetValue()
            => FilesToDownload.Sum(x => x.Value.GetValue())
               + _projectsToDownload.Sum(x => x.Value.GetValue())
               + (PlaylistDtoReceived ? 1 : 0)
               + _childPlaylistsToDownload.Sum(x => x.Value.GetValue());

        /// <summary>
        /// Replaces the project set. Duplicate ids collapse to one entry. This method raises no
        /// Changed itself, so listeners see the new totals only on the next event.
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
        /// Each child playlist starts with its own five placeholder files. Each one therefore adds
        /// 16 to the maximum until its SetFiles is called.
        /// </summary>
        public void SetChildPlaylists(Guid[] childPlaylistsIds)

        {
            _childPlaylistsToDownload.Clear();

            foreach (Guid projectId in childPlaylistsIds)

            {
                if (_childPlaylistsToDownload.ContainsKey(projectId))

                {
                    continue;
                }

                DownloadPlaylistProgress progress = new DownloadPlaylistProgress();
                progress.Changed += OnProgressChanged;
                _childPlaylistsToDownload.Add(projectId, progress);
            }
        }
    }
}
