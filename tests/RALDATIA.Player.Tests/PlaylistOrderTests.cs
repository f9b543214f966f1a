using System;
using GalraNo.ProjectManagement.Domain.Shared.Logic;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Player.ContentPlayer.PlaylistType;
using Xunit;

namespace RALDATIA.Player.Tests;

/// <summary>
/// Playlist playback order of a Dynamic playlist (DynamicPlayService with DynamicPlayCalculator).
/// Normal (in order) and Shuffle (at random) are picked inside PlaylistTypePlayer, whose WPF fields
/// (PresentationCore) do not load here.
/// </summary>
public class PlaylistOrderTests
{
    private static PlaylistItem Item(int order, DateTime? validToDate = null) => new()
    {
        Id = Guid.NewGuid(), ContentId = Guid.NewGuid(), Order = order, DisplayTime = 5000, ValidToDate = validToDate
    };

    [Fact]
    public void ItemsPlayByOrderInLoop_ExpiredItemIsSkipped()
    {
        var second = Item(2);
        var first = Item(1);
        var expired = Item(3, DateTime.Today.AddDays(-1));
        var service = new DynamicPlayService(new DynamicPlayCalculator());
        service.Init(new Playlist { Items = [second, expired, first] });

        Assert.Equal(first.Id, service.GetNextItem().Id);
        Assert.Equal(second.Id, service.GetNextItem().Id);
        Assert.Equal(first.Id, service.GetNextItem().Id);
        Assert.Equal(second.Id, service.GetNextItem().Id);
    }

    [Fact]
    public void NothingDue_GivesBlackScreen()
    {
        var service = new DynamicPlayService(new DynamicPlayCalculator());
        service.Init(new Playlist { Items = [Item(1, DateTime.Today.AddDays(-1))] });

        var next = service.GetNextItem();

        Assert.Equal(Guid.Empty, next.Id);
        Assert.Equal(1000, next.DisplayTime);
    }
}
