/*
 * Declares play history tracking: StartPlaying takes a caller-chosen recId, StopPlaying ends it by
 * that id, and current ids can be listed.
 */
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IHistoryService
{
    Task StartPlaying(
        Guid recId,
        Guid? parentRecId,
        Guid contentId,
        ContentType contentType,
        ContentPlayType contentPlayType,
        OrderItemType? orderItemType = null,
        Guid? orderItemId = null);

    Task StopPlaying(Guid recId);

    Guid[] GetCurrentPlayingHistoriesIds();
}
