// Stand-in for AudioSwitcher.AudioApi.CoreAudio: the controller and its default playback device.
// The one simulated device keeps its volume (0..100, clamped as Core Audio does) for the process.
using System;

namespace AudioSwitcher.AudioApi.CoreAudio
{
    public class CoreAudioController
    {
        private static readonly CoreAudioDevice Default = new CoreAudioDevice();

        public CoreAudioDevice DefaultPlaybackDevice => Default;
    }

    public class CoreAudioDevice
    {
        private double _volume = 50;

        public string FullName => "Speakers (stand-in)";

        public double Volume
        {
            get => _volume;
            set => _volume = Math.Clamp(value, 0, 100);
        }
    }
}
