namespace RALDATIA.Player.BackgroundAudio
{
    /// <summary>
    /// Plays background audio from a stream URL.
    /// </summary>
    public interface IAudioPlayer
    {
        void Play(string url, float volume, bool fadeEffect);

        void Stop(bool fadeEffect);
    }
}
