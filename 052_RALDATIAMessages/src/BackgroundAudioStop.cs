/*
 * Names a player by id, with a forced flag that defaults to false when omitted.
 */
using System;

namespace RALDATIA.Messages;

public class BackgroundAudioStop(Guid playerId, bool forced = false)
{
    public Guid PlayerId { get; } = playerId;
    public bool Forced { get; } = forced;
}
