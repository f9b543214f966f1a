/*
 * Arbitrates background audio between players that request it through published messages. A Play
 * message stores a source under its player id with a priority above every stored one, and a Stop
 * message removes one. After either, the highest-priority source becomes the one playing: URLs go
 * to a stream player chosen from app settings, and file lists go to a FilesPlayer. The playing id
 * and fade flag are kept for stopping and for routing volume messages.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using RALDATIA.Common;
using RALDATIA.Messages;
using RALDATIA.Player.Interfaces;
using GalraNo.ProjectManagement.Domain.Shared.Enums;
using NLog;
using PubSub;
using Unity;

namespace RALDATIA.Player.BackgroundAudio
{
    public class BackgroundAudioPlayer
    {
        /// <summary>
        /// Keyed by requesting player id. The newest request has the largest Priority, so removing
        /// it lets the previous one resume.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, SourceData> _sourceData = new();

        private readonly IAudioPlayer _streamPlayer;
        private readonly FilesPlayer _filesPlayer;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private Guid _playingSourceId;
        /// <summary>
        /// Fade flag of the playing source, passed to the backends when it is stopped.
        /// </summary>
        private bool _playingFadeEffect;

        public static BackgroundAudioPlayer CheckInstance(IUnityContainer container)
        {
            return container.Resolve<BackgroundAudioPlayer>();
        }

        public BackgroundAudioPlayer(ISubscriber subscriber, IAppSettingsProvider appSettingsProvider)
        {
            subscriber.Subscribe<BackgroundAudioPlay>(this, OnBackgroundAudioPlay);
            subscriber.Subscribe<BackgroundAudioStop>(this, OnBackgroundAudioStop);
            subscriber.Subscribe<BackgroundAudioVolume>(this, OnBackgroundAudioVolume);

            _streamPlayer = CreateStreamPlayer(appSettingsProvider);
            _filesPlayer = new FilesPlayer(subscriber);
        }

        /// <summary>
        /// A missing setting falls back to NAudioPlayer, and every value other than
        /// WindowsMediaPlayer also reaches the switch default, NAudioPlayer.
        /// </summary>
        private IAudioPlayer CreateStreamPlayer(IAppSettingsProvider appSettingsProvider)
        {
            if (!appSettingsProvider.TryGetValue("Player.BackgroundAudioPlayer", out BackgroundAudioPlayerType playerType))
            {
                playerType = BackgroundAudioPlayerType.NAudioPlayer;
            }

            _logger.Trace($"Background audio stream player: {playerType}");
            return playerType switch
            {
                BackgroundAudioPlayerType.WindowsMediaPlayer => new WindowsMediaPlayer(),
                _ => new NAudioPlayer(),
            };
        }

        /// <summary>
        /// Picks the largest Priority; an empty dictionary leaves Guid.Empty. If that source
        /// already plays, nothing changes. Otherwise playback is stopped with the saved fade flag
        /// and the winner restarts from the beginning. Example: A=0 and B=1 with B playing;
        /// stopping B selects A, which is played again.
        /// </summary>
        private void CheckSourcesAndPlayOrStop()
        {
            var priority = _sourceData.Values.FirstOrDefault()?.Priority ?? 0;
            var current = Guid.Empty;
            foreach (var item in _sourceData)
            {
                if (item.Value.Priority >= priority)
                {
                    priority = item.Value.Priority;
                    current = item.Key;
                }
            }
            if (_playingSourceId == current)
            {
                return;
            }

            Stop();
            _playingSourceId = current;
            // Unless it is Empty, current was taken from the dictionary, so the indexer finds it.
            // Empty leaves everything stopped.
            var activeSource = current != Guid.Empty ? _sourceData[current] : null;
            if (activeSource == null)
            {
                return;
            }

            _playingFadeEffect = activeSource.FadeEffect;
            switch (activeSource.SourceType)
            {
                case BackgroundAudioSourceType.Url:
                    _streamPlayer.Play(activeSource.Url, activeSource.Volume, _playingFadeEffect);
                    break;
                default:
                    _filesPlayer.Play(activeSource.Files, activeSource.Volume, _playingFadeEffect);
                    break;
            }
        }

        private void Stop()
        {
            _streamPlayer.Stop(_playingFadeEffect);
            _filesPlayer.Stop(_playingFadeEffect);
            _playingSourceId = Guid.Empty;
            _playingFadeEffect = false;
        }

        #region Handlers

        private void OnBackgroundAudioPlay(BackgroundAudioPlay message)
        {
            // A new request gets the maximum plus one, or 0 when nothing is stored: with 0 and 3
            // stored it gets 4 and wins. Repeating an id overwrites its entry with the new
            // priority.
            var priority = _sourceData.Any() ? _sourceData.Max(x => x.Value.Priority) : -1;
            _sourceData[message.PlayerId] = new SourceData
            {
                Priority = priority + 1,
                SourceType = !string.IsNullOrEmpty(message.Url) ? BackgroundAudioSourceType.Url : BackgroundAudioSourceType.Files,
                Url = message.Url,
                Files = message.Files,
                Volume = message.Volume,
                FadeEffect = message.FadeEffect
            };
            CheckSourcesAndPlayOrStop();
        }

        private void OnBackgroundAudioStop(BackgroundAudioStop message)
        {
            // A forced stop clears the flag that Stop passes on, so the backends stop without
            // fading.
            if (message.Forced)
            {
                _playingFadeEffect = false;
            }

            if (_sourceData.ContainsKey(message.PlayerId))
            {
                _sourceData.TryRemove(message.PlayerId, out _);
            }
            CheckSourcesAndPlayOrStop();
        }

        private void OnBackgroundAudioVolume(BackgroundAudioVolume message)
        {
            // Volume messages for stored sources that are not audible are dropped, not saved.
            if (message.PlayerId != _playingSourceId)
            {
                return;
            }

            var activeSource = _playingSourceId != Guid.Empty ? _sourceData[_playingSourceId] : null;
            if (activeSource == null)
            {
                return;
            }

            switch (activeSource.SourceType)
            {
                case BackgroundAudioSourceType.Url:
                    // Effects are stopped before the new volume is written. A backend that does
                    // not implement IAudioSupported ignores the message.
                    if (_streamPlayer is IAudioSupported audioSupported)
                    {
                        (_streamPlayer as IAudioEffects)?.StopEffects();
                        audioSupported.AudioVolume = message.Volume;
                    }
                    break;
                default:
                    if (_filesPlayer is IAudioSupported audioSupportedFiles)
                    {
                        _filesPlayer?.StopEffects();
                        audioSupportedFiles.AudioVolume = message.Volume;
                    }
                    break;
            }
        }

        #endregion
    }

    internal class SourceData
    {
        public int Priority { get; set; }

        public BackgroundAudioSourceType SourceType { get; set; }

        public string[] Files { get; set; }

        public string Url { get; set; }

        public float Volume { get; set; }

        public bool FadeEffect { get; set; }
    }
}
