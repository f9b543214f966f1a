/*
 * Playlist-wide millisecond defaults that DynamicPlayCalculator uses when an item leaves its own
 * value null.
 */
namespace GalraNo.ProjectManagement.Domain.Shared.Interfaces
{
    public interface IPlaylist
    {
        int TransitionEffectDuration { get; }

        int DisplayTime { get; }

    }
}
