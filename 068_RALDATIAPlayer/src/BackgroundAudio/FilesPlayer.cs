using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using RALDATIA.Messages;
using RALDATIA.Player.BackgroundAudio.Effects;
using RALDATIA.Player.Interfaces;
using NLog;
using PubSub;
using static RALDATIA.Messages.FileReadyMessage;
using static RALDATIA.Messages.ReleaseFileMessage;

namespace RALDATIA.Player.BackgroundAudio
{
    /// <summary>
    /// Loops a file list on one MediaPlayer, skipping any file whose path ends with the id being
    /// released, and waiting when every file has that id.
    /// </summary>
    public class FilesPlayer : IAudioSupported, IAudioEffects
    {
        private MediaPlayer _mediaPlayer;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly AudioFadeEffect _fadeEffect = new();

        private string[] _files;
        private int _currentFileIndex;

        private Guid? _releaseFileId;
        private bool _waitingForFileReady;

        double IAudioSupported.AudioVolume 
        {
            get => _mediaPlayer.Volume;
            set
            {
                if (_mediaPlayer != null)
                {
                    _mediaPlayer.Volume = (float)value;
                }
            }
        }

        double IAudioSupported.OriginAudioVolume { get; set; }

        public FilesPlayer(ISubscriber subscriber)
        {
            subscriber.Subscribe<ReleaseFileMessage>(this, OnReleaseFile);
            subscriber.Subscribe<FileReadyMessage>(this, OnFileReady);

            _fadeEffect.Init(this);
            // After a fade-out finishes the player is closed for real.
            _fadeEffect.FadeOutCompleted += Stop;
        }

        public void Play(string[] files, float volume, bool fadeEffect)
        {
            // Play always closes the previous player first; a null or empty list leaves it
            // stopped.
            Stop();
            _files = files;
            if (files == null || !files.Any())
            {
                return;
            }

            // With fading, start silent and let FadeIn raise the volume to the target.
            _mediaPlayer = new MediaPlayer { Volume = fadeEffect ? 0 : volume };
            _mediaPlayer.MediaEnded += OnMediaPlayerMediaEnded;
            _currentFileIndex = 0;
            Play(files.First());
            if (fadeEffect)
            {
                _fadeEffect.FadeIn(volume);
            }
            
        }

        public void Stop(bool fadeEffect)
        {
            if (fadeEffect && _mediaPlayer != null)
            {
                _fadeEffect?.FadeOut();
            }
            else
            {
                Stop();
            }
        }

        private void Stop()
        {
            StopEffects();
            _mediaPlayer?.Stop();
            _mediaPlayer?.Close();
            _mediaPlayer = null;
        }

        private void OnMediaPlayerMediaEnded(object sender, EventArgs e)
        {
            // When every file is the one being released there is nothing left to play, so playback
            // waits for FileReadyMessage.
            if (_releaseFileId.HasValue
                && _files.All(x => x.EndsWith(_releaseFileId.ToString())))
            {
                _waitingForFileReady = true;
                return;
            }

            // Advances at least once, wrapping to 0, and keeps skipping the released file; the
            // check above ensures another file exists.
            do
            {
                _currentFileIndex++;
                if (_currentFileIndex >= _files.Length)
                {
                    _currentFileIndex = 0;
                }
            } while (_releaseFileId.HasValue
                     && _files[_currentFileIndex].EndsWith(_releaseFileId.ToString()));

            Play(_files[_currentFileIndex]);
        }

        private void Play(string file)
        {
            // Ignored after Stop, so a late MediaEnded or ready message does not reopen media.
            if (_mediaPlayer != null)
            {
                _logger.Trace($"Start play {Path.GetFileName(file)}");
                _mediaPlayer.Open(new Uri(file));
                _mediaPlayer.Play();
            }
        }

        public void StopEffects()
        {
            _fadeEffect?.StopEffect();
        }

        #region Handlers

        private void OnReleaseFile(ReleaseFileMessage message)
        {
            // Remembered even when the current file differs, so it is skipped when playback
            // reaches it.
            _releaseFileId = message.FileId;

            if (_files != null 
                && _currentFileIndex >= 0 
                && _currentFileIndex < _files.Length 
                && _files[_currentFileIndex].EndsWith(_releaseFileId.ToString()))
            {
                // MediaPlayer belongs to the UI thread, so the switch is marshalled there; the
                // current file is closed before moving on.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _mediaPlayer?.Stop();
                    _mediaPlayer?.Close();
                    OnMediaPlayerMediaEnded(this, EventArgs.Empty);
                });
            }
        }

        private void OnFileReady(FileReadyMessage message)
        {
            // The release is over, so no file is skipped any more; if playback was waiting, it
            // resumes with the next file.
            _releaseFileId = null;
            if (_waitingForFileReady)
            {
                Application.Current.Dispatcher.Invoke(() => OnMediaPlayerMediaEnded(this, EventArgs.Empty));
                _waitingForFileReady = false;
            }
        }

        #endregion
    }
}
