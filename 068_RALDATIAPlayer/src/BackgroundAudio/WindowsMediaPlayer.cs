/*
 * Plays a URL with WPF's MediaPlayer, wired to an AudioFadeEffect like the NAudio backend: fades
 * start from zero volume and the fade-out's completion event stops the player. Unlike
 * NAudioPlayer, it opens, plays and starts fades on the calling thread.
 */
using System;
using System.Windows.Media;
using RALDATIA.Player.BackgroundAudio.Effects;
using RALDATIA.Player.Interfaces;
using NLog;

namespace RALDATIA.Player.BackgroundAudio
{
    public class WindowsMediaPlayer : IAudioPlayer, IAudioSupported, IAudioEffects
    {
        private MediaPlayer _player;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly AudioFadeEffect _fadeEffect = new();

        double IAudioSupported.AudioVolume 
        {
            get => _player.Volume;
            set
            {
                if (_player != null)
                {
                    _player.Volume = (float)value;
                }
            }
        }

        double IAudioSupported.OriginAudioVolume { get; set; }

        public WindowsMediaPlayer()
        {
            _fadeEffect.Init(this);
            _fadeEffect.FadeOutCompleted += Stop;
        }

        public void Play(string url, float volume, bool fadeEffect)
        {
            Stop();
            if (string.IsNullOrEmpty(url) || volume <= 0)
            {
                return;
            }

            _logger.Trace($"Start play url: {url}");
            try
            {
                // Any exception while creating, opening or starting, such as one from an invalid
                // URI, is logged and rolled back through Stop.
                _player = new MediaPlayer();
                _player.Open(new Uri(url));
                _player.Volume = fadeEffect ? 0 : volume;
                _player.Play();
                // Media failures are only logged; the player stays assigned until the next Stop or
                // Play.
                _player.MediaFailed += OnPlayerMediaFailed;
                if (fadeEffect)
                {
                    _fadeEffect.FadeIn(volume);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Error start play: {e.Message}");
                Stop();
            }
        }

        private void OnPlayerMediaFailed(object sender, ExceptionEventArgs e)
        {
            _logger.Error(e.ErrorException, $"Error media play: {e.ErrorException.Message}");
        }

        public void Stop(bool fadeEffect)
        {
            // A fade-out applies only while a player exists; otherwise the player stops
            // immediately.
            if (fadeEffect && _player != null)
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
            // Stopping drops the reference, so every Play creates a new MediaPlayer.
            _player?.Stop();
            _player = null;
        }

        public void StopEffects()
        {
            _fadeEffect?.StopEffect();
        }
    }
}
