namespace RALDATIA.Player.Interfaces
{
    /// <summary>
    /// A player that runs audio effects (fades); StopEffects stops a running one.
    /// </summary>
    public interface IAudioEffects
    {
        void StopEffects();
    }
}
