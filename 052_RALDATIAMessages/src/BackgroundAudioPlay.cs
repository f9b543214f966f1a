/*
 * Bundles a player id, URL, file names, volume and fade flag, all fixed at construction.
 */
using System;

namespace RALDATIA.Messages;

public class BackgroundAudioPlay(Guid playerId, string url, string[] files, float volume, bool fadeEffect)
{
    public Guid PlayerId { get; } = playerId;
    public string Url { get; } = url;
    /// <summary>
    /// Keeps the caller's array itself, so later changes to its elements still show through this
    /// property.
    /// </summary>
    public string[] Files { get; } = files;
    public float Volume { get; } = volume;
    public bool FadeEffect { get; } = fadeEffect;
}
