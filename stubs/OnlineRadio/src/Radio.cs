// Stand-in for the OnlineRadio library (OnlineRadio.Core; not served here): the Radio stream player and its events.
// Plain stand-in: Start reports no plugins loaded and plays nothing.
using System;
using System.Collections.Generic;

namespace OnlineRadio.Core
{
    public class Radio
    {
        public Radio(string url, bool debug)
        {
            Url = url;
        }

        public static event EventHandler<MessageLogEventArgs> OnMessageLogged;

        public event EventHandler<CurrentSongEventArgs> OnCurrentSongChanged;

        public event EventHandler<PluginEventArgs> OnPluginsLoaded;

        public string Url { get; }

        public float Volume { get; set; }

        public bool Running { get; private set; }

        public void Start(string pluginsPath, string pluginsMask)
        {
            Running = true;
            OnPluginsLoaded?.Invoke(this, new PluginEventArgs(new List<IPlugin>()));
            OnMessageLogged?.Invoke(this, new MessageLogEventArgs("Stand-in radio: nothing is played."));
        }

        public void Stop()
        {
            Running = false;
        }
    }

    public interface IPlugin
    {
        string Name { get; }
    }

    public class SongInfo
    {
        public string Artist { get; set; }
        public string Title { get; set; }
    }

    public class CurrentSongEventArgs : EventArgs
    {
        public CurrentSongEventArgs(SongInfo oldSong, SongInfo newSong)
        {
            OldSong = oldSong;
            NewSong = newSong;
        }

        public SongInfo OldSong { get; }
        public SongInfo NewSong { get; }
    }

    public class PluginEventArgs : EventArgs
    {
        public PluginEventArgs(IList<IPlugin> plugins)
        {
            Plugins = plugins;
        }

        public IList<IPlugin> Plugins { get; }
    }

    public class MessageLogEventArgs : EventArgs
    {
        public MessageLogEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
