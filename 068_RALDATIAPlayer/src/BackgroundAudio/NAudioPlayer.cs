/*
 * Plays a URL stream through NAudio, opening each stream in a StreamSession on a thread-pool task
 * so callers never wait for the network. Play replaces the current session under a lock, and the
 * background open keeps its output only while that session is still current. Fades go through an
 * AudioFadeEffect bound to this player, whose FadeOutCompleted event runs the private Stop. A
 * fade-in is queued on the WPF dispatcher and dropped if a direct volume change comes first. Stop
 * detaches the session at once, mutes it and closes it in the background.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using RALDATIA.Player.BackgroundAudio.Effects;
using RALDATIA.Player.Interfaces;
using NAudio.CoreAudioApi;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using NLog;

namespace RALDATIA.Player.BackgroundAudio
{
    public class NAudioPlayer : IAudioPlayer, IAudioSupported, IAudioEffects
    {
        private const int OutputLatencyMs = 200;

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly AudioFadeEffect _fadeEffect = new();
        private readonly object _sync = new();

        private StreamSession _session;
        private float _volume;
        private bool _fadeInPending;

        double IAudioSupported.AudioVolume
        {
            get => _volume;
            // A direct set cancels any queued fade-in and applies to the session at once when one
            // exists.
            set
            {
                _volume = (float)value;
                _fadeInPending = false;
                _session?.SetVolume(_volume);
            }
        }

        double IAudioSupported.OriginAudioVolume { get; set; }

        public NAudioPlayer()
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
            // When fading, the session opens silent and the requested volume is kept as the fade
            // target.
            _volume = fadeEffect ? 0 : volume;
            _fadeInPending = fadeEffect;
            var session = new StreamSession(url, _volume, OutputLatencyMs, _logger);
            lock (_sync)
            {
                _session = session;
            }

            // After the blocking open, the task checks IsCurrent. If Stop or another Play replaced
            // the session meanwhile, the new stream is closed instead of playing beside the newer
            // one.
            Task.Run(() =>
            {
                if (!session.Open() || !IsCurrent(session))
                {
                    ForgetSession(session);
                    return;
                }

                if (fadeEffect)
                {
                    StartFadeIn(session, volume);
                }
            });
        }

        private bool IsCurrent(StreamSession session)
        {
            lock (_sync)
            {
                return ReferenceEquals(_session, session);
            }
        }

        private void ForgetSession(StreamSession session)
        {
            lock (_sync)
            {
                if (ReferenceEquals(_session, session))
                {
                    _session = null;
                }
            }
            session.Close();
        }

        private void StartFadeIn(StreamSession session, float volume)
        {
            // With no WPF application there is no dispatcher, so the target volume is set in one
            // step, unless a direct change already cleared the pending flag.
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null)
            {
                if (_fadeInPending)
                {
                    ((IAudioSupported)this).AudioVolume = volume;
                }
                return;
            }

            // The queued call may run after Stop, another Play or a direct volume change, so both
            // conditions are checked again on the UI thread.
            dispatcher.BeginInvoke(new Action(() =>
            {
                if (IsCurrent(session) && _fadeInPending)
                {
                    _fadeEffect.FadeIn(volume);
                }
            }));
        }

        public void Stop(bool fadeEffect)
        {
            // A fade-out needs a session; otherwise the stop is immediate. A started fade ends in
            // the private Stop through FadeOutCompleted.
            if (fadeEffect && _session != null)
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
            StreamSession session;
            // Clearing the field under the lock makes IsCurrent false for any task still opening
            // this session.
            lock (_sync)
            {
                session = _session;
                _session = null;
            }
            _volume = 0;
            _fadeInPending = false;
            if (session != null)
            {
                // Muting silences output at once, while Close, which stops and disposes the device
                // and reader, runs on the pool.
                session.SetVolume(0);
                Task.Run(() => session.Close());
            }
        }

        public void StopEffects()
        {
            _fadeEffect?.StopEffect();
        }

        #region Session

        /// <summary>
        /// Owns one stream's reader, volume stage and WASAPI output. Its own lock and _closed flag
        /// settle whether Close or a concurrent Open disposes them.
        /// </summary>
        private sealed class StreamSession
        {
            private readonly string _url;
            private readonly int _latencyMs;
            private readonly Logger _logger;
            private readonly object _sync = new();

            private WasapiOut _output;
            private MediaFoundationReader _reader;
            private VolumeSampleProvider _volumeProvider;
            private float _volume;
            private bool _closed;

            public StreamSession(string url, float volume, int latencyMs, Logger logger)
            {
                _url = url;
                _volume = volume;
                _latencyMs = latencyMs;
                _logger = logger;
            }

            // Blocking open/decode start (runs off the UI thread)
            public bool Open()
            {
                MediaFoundationReader reader = null;
                WasapiOut output = null;
                try
                {
                    reader = new MediaFoundationReader(_url, new MediaFoundationReader.MediaFoundationReaderSettings
                    {
                        SingleReaderObject = true,
                        RepositionInRead = false
                    });
                    _logger.Trace($"Stream opened: {reader.WaveFormat}");

                    var volume = new VolumeSampleProvider(reader.ToSampleProvider()) { Volume = _volume };
                    output = new WasapiOut(AudioClientShareMode.Shared, _latencyMs);
                    output.PlaybackStopped += OnPlaybackStopped;
                    output.Init(volume.ToWaveProvider());

                    lock (_sync)
                    {
                        // Close ran during the open and found no objects to dispose, so the new
                        // ones are disposed here.
                        if (_closed)
                        {
                            Dispose(output, reader);
                            return false;
                        }
                        _reader = reader;
                        _output = output;
                        _volumeProvider = volume;
                        // Reapplied because SetVolume may have changed _volume after the provider
                        // was built but before it was published.
                        volume.Volume = _volume;
                        output.Play();
                    }
                    return true;
                }
                catch (Exception e)
                {
                    _logger.Error(e, $"Error start play: {e.Message}");
                    lock (_sync)
                    {
                        _output = null;
                        _reader = null;
                        _volumeProvider = null;
                    }
                    Dispose(output, reader);
                    return false;
                }
            }

            public void SetVolume(float volume)
            {
                // Stored even without a provider so an unfinished Open picks it up. The provider
                // is read once because Close can null the field concurrently.
                _volume = volume;
                var provider = _volumeProvider;
                if (provider != null)
                {
                    provider.Volume = volume;
                }
            }

            public void Close()
            {
                WasapiOut output;
                MediaFoundationReader reader;
                // Fields are taken and cleared under the lock and disposed outside it, so a second
                // Close disposes nothing.
                lock (_sync)
                {
                    _closed = true;
                    output = _output;
                    reader = _reader;
                    _output = null;
                    _reader = null;
                    _volumeProvider = null;
                }
                Dispose(output, reader);
            }

            private void Dispose(WasapiOut output, MediaFoundationReader reader)
            {
                try
                {
                    if (output != null)
                    {
                        // Unhooking first keeps this deliberate stop out of the handler. The
                        // separate try blocks let the reader be disposed even if the output fails.
                        output.PlaybackStopped -= OnPlaybackStopped;
                        output.Stop();
                        output.Dispose();
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(e, $"Error stop play: {e.Message}");
                }

                try
                {
                    reader?.Dispose();
                }
                catch (Exception e)
                {
                    _logger.Error(e, $"Error close stream: {e.Message}");
                }
            }

            private void OnPlaybackStopped(object sender, StoppedEventArgs e)
            {
                // Errors are logged. With no exception and the session not closed, the stream
                // ended on its own.
                if (e.Exception != null)
                {
                    _logger.Error(e.Exception, $"Error media play: {e.Exception.Message}");
                }
                else if (!_closed)
                {
                    _logger.Warn($"Stream ended: {_url}");
                }
            }
        }

        #endregion
    }
}
