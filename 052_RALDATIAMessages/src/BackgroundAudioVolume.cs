/*
 * Pairs a player id with a double volume value, both fixed at construction.
 */
using System;

namespace RALDATIA.Messages;

public class BackgroundAudioVolume(Guid playerId, double volume)
{
    public Guid PlayerId { get; } = playerId;
    public double Volume { get; } = volume;
}
