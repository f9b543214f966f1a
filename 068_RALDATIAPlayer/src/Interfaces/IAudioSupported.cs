namespace RALDATIA.Player.Interfaces
{
    /// <summary>
    /// A player whose sound volume can be set. OriginAudioVolume keeps the item's own volume, so a
    /// later change of the parent's volume can be applied to it again.
    /// </summary>
    public interface IAudioSupported
    {
        double AudioVolume { get; set; }

        double OriginAudioVolume { get; set; }
    }
}
