/*
 * Plays a URL stream through the OnlineRadio library's Radio class, which loads plugins from files
 * matching "OnlineRadio.Plugins.*.dll" when started. Volume is set once at creation and fade
 * requests are ignored.
 */
using System;
using System.Linq;
using RALDATIA.Common;
using NLog;
using OnlineRadio.Core;

namespace RALDATIA.Player.BackgroundAudio
{
    public class StreamPlayer : IAudioPlayer
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private Radio _radio;

        public StreamPlayer()
        {
            // The log handler is attached to the static Radio event, so each StreamPlayer instance
            // adds one more subscription.
            Radio.OnMessageLogged += OnRadioOnMessageLogged;
        }

        public void Play(string url, float volume, bool fadeEffect)
        {
            Stop(false);
            // An empty URL or non-positive volume leaves the player stopped, since Stop already
            // ran.
            if (string.IsNullOrEmpty(url) || volume <= 0)
            {
                return;
            }

            _radio = InitOnlineRadio(url, volume);
            // InitOnlineRadio returns null for a rejected URL, and then nothing starts.
            _radio?.Start(FileHelper.BuildFullPath(""), "OnlineRadio.Plugins.*.dll");
        }

        public void Stop(bool fadeEffect = false)
        {
            _radio?.Stop();
            _radio = null;
        }

        private Radio InitOnlineRadio(string url, float volume)
        {
            // Only absolute http or https URLs pass; a relative path or any other scheme is logged
            // and skipped.
            var isWellFormedUrl = Uri.TryCreate(url, UriKind.Absolute, out var uri)
                              && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

            if (!isWellFormedUrl)
            {
                _logger.Trace($"Url '{url}' is not well formed. Skip playing.");
                return null;
            }

            var radio = new Radio(url, false);
            radio.Volume = volume;
            radio.OnCurrentSongChanged += (object _, CurrentSongEventArgs eventArgs) =>
            {
                _logger.Trace($"Stream song changed: {eventArgs.NewSong.Artist} - {eventArgs.NewSong.Title}");
            };
            radio.OnPluginsLoaded += (object _, PluginEventArgs eventArgs) =>
            {
                if (!eventArgs.Plugins.Any())
                {
                    _logger.Warn("NO Stream player plugins loaded!");
                }
                else
                {
                    _logger.Trace($"Stream player plugins loaded: {string.Join(", ", eventArgs.Plugins.Select(x => x.Name).ToArray())}");
                }
            };
            return radio;
        }

        private void OnRadioOnMessageLogged(object sender, MessageLogEventArgs e)
        {
            _logger.Trace($"Stream player message: {e.Message}");
        }
    }
}
