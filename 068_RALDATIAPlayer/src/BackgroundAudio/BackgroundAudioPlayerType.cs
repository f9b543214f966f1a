namespace RALDATIA.Player.BackgroundAudio
{
    /// <summary>
    /// Stream player of background audio, setting "Player.BackgroundAudioPlayer".
    /// </summary>
    public enum BackgroundAudioPlayerType
    {
        NAudioPlayer,
        WindowsMediaPlayer
    }
}
