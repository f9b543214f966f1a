using System.Drawing;
using GalraNo.Common.Domain.Enums;
using GalraNo.ProjectManagement.Abstractions.Models;
using GalraNo.ProjectManagement.Domain.Shared;
using GalraNo.ProjectManagement.Domain.Shared.Interfaces;
using GalraNo.ProjectManagement.Domain.Shared.Logic;
using Xunit;

namespace GalraNo.Common.Tests;

/// <summary>005 show board slicing, dynamic playlist order, rect/colour/aspect maths.</summary>
public class ProjectLogicTests
{
    private sealed record Board(AspectRatio AspectRatio, Orientation Orientation, bool FitScreen, params IShowBoardItem[] Items) : IShowBoard
    {
        public string BackgroundColor => null;
        public IEnumerable<IShowBoardItem> ShowBoardItems => Items;
    }

    private sealed record Area(double Left, double Top, double? Width, double? Height, double? WidthPx = null, double? HeightPx = null) : IShowBoardItem
    {
        public Guid? ContentId => null;
        public int BorderSize => 0;
        public bool UseBorder => false;
        public DisplayType DisplayType => DisplayType.Stretch;
    }

    private sealed record Playlist(int TransitionEffectDuration, int DisplayTime) : IPlaylist;

    private sealed record Item(string Name, int Order, int RepeatCount, int? DisplayTime) : IPlaylistItem
    {
        public Guid Id { get; } = Guid.NewGuid();
        public Guid ContentId => Id;
        public ContentType ContentType => ContentType.Image;
        public int? TransitionEffectDuration => null;
        public TimeSpan? ValidFromTime { get; init; }
        public TimeSpan? ValidToTime { get; init; }
        public DateTime? ValidFromDate => null;
        public DateTime? ValidToDate { get; init; }
    }

    [Fact]
    public void ShowBoardSlicer_CentresTheBoardAndSlicesAreas()
    {
        var half = new Area(50, 50, 50, 50);
        var slicer = new ShowBoardSlicer(new Board(AspectRatio.Ratio16X9, Orientation.Landscape, false, half), new Size(1000, 900));

        Assert.Equal(new Rectangle(0, 168, 1000, 563), slicer.GetBoardRect());
        // Top moves up one pixel and the height grows by the 1.5 align delta.
        Assert.Equal(new Rectangle(500, 280, 500, 283), slicer.GetAreaRect(half));
        Assert.Equal(new Rectangle(0, 0, 120, 3), slicer.GetAreaRect(new Area(0, 0, null, null, 120, null)));

        slicer = new ShowBoardSlicer(new Board(AspectRatio.Ratio16X9, Orientation.Portrait, true, half, half, half), new Size(800, 600));
        Assert.Equal(new Rectangle(0, 0, 800, 600), slicer.GetBoardRect());
        Assert.Equal(4, ShowBoardSlicer.GetHeightCalcError(new Board(AspectRatio.Ratio4X3, Orientation.Landscape, false, half, half, half)));
    }

    [Fact]
    public void DynamicPlayCalculator_RepeatingItemsFirstThenOrderWrapping()
    {
        var a = new Item("A", 1, 0, 10000);
        var b = new Item("B", 2, 0, null); // the playlist's display time
        var c = new Item("C", 0, 5, 5000); // once per 5 minutes
        var calculator = new DynamicPlayCalculator();
        calculator.Init(new Playlist(0, 10000), new IPlaylistItem[] { a, b, c });

        var start = new DateTime(2024, 1, 1, 12, 0, 0);
        var played = new List<IPlaylistItemPlayed>();
        for (var i = 0; i < 4; i++)
        {
            played.Add(calculator.GetNextItem(ref start, start.AddHours(1), played.ToArray(), () => new PlaylistSequencePreviewItemDto()));
        }

        Assert.Equal(new[] { c.Id, a.Id, b.Id, a.Id }, played.Select(x => x.Id));
        Assert.Equal(new DateTime(2024, 1, 1, 12, 0, 35), start);
        Assert.Equal(new DateTime(2024, 1, 1, 12, 0, 15), played[2].Start);
    }

    [Fact]
    public void DynamicPlayCalculator_NothingFits_MovesToTheNextSecond()
    {
        var night = new Item("N", 0, 0, 1000) { ValidFromTime = TimeSpan.FromHours(22), ValidToTime = TimeSpan.FromHours(6) };
        var calculator = new DynamicPlayCalculator();
        calculator.Init(new Playlist(0, 0), new IPlaylistItem[] { night });

        var noon = new DateTime(2024, 1, 1, 12, 0, 0, 400);
        Assert.Null(calculator.GetNextItem(ref noon, noon.AddHours(1), Array.Empty<IPlaylistItemPlayed>(), () => new PlaylistSequencePreviewItemDto()));
        Assert.Equal(new DateTime(2024, 1, 1, 12, 0, 1), noon);

        // The window wraps past midnight.
        var lateNight = new DateTime(2024, 1, 1, 23, 0, 0);
        Assert.NotNull(calculator.GetNextItem(ref lateNight, lateNight.AddHours(1), Array.Empty<IPlaylistItemPlayed>(), () => new PlaylistSequencePreviewItemDto()));

        // A night item whose last date has passed no longer fits.
        calculator.Init(new Playlist(0, 0), new IPlaylistItem[] { night with { ValidToDate = new DateTime(2023, 12, 31) } });
        Assert.Null(calculator.GetNextItem(ref lateNight, lateNight.AddHours(1), Array.Empty<IPlaylistItemPlayed>(), () => new PlaylistSequencePreviewItemDto()));
    }

    [Fact]
    public void RectColourAndAspectMaths()
    {
        var into = new Rectangle(0, 0, 1000, 1000);
        Assert.Equal(new Rectangle(0, 218, 1000, 562), new Rectangle(0, 0, 1600, 900).ScaleAdjust(into));
        Assert.Equal(new Rectangle(218, 0, 562, 1000), new Rectangle(0, 0, 900, 1600).ScaleAdjust(into));
        Assert.Equal(new Rectangle(410, 210, 200, 100), new Rectangle(0, 0, 200, 100).ScaleCenter(new Rectangle(10, 10, 1000, 500)));
        Assert.Equal(into, new Rectangle(5, 5, 10, 10).ScaleStretch(into));

        Assert.Equal(Color.FromArgb(128, 255, 0, 0), "#FF000080".ToARGB());
        Assert.Equal(Color.FromArgb(0, 255, 240, 0), "#FFF".ToARGB());
        Assert.Equal(Color.White, "".ToARGB());

        Assert.Equal(1.7777777910232544, AspectRatio.Ratio16X9.Aspect(Orientation.Landscape));
        Assert.Equal(0.75, AspectRatio.Ratio4X3.Aspect(Orientation.Portrait));
    }

    [Fact]
    public void ScaleAdjust_ShapeTooLargeForTheTarget_IsShrunkToFit()
    {
        Assert.Equal(new Rectangle(56, 0, 888, 499), new Rectangle(0, 0, 1600, 900).ScaleAdjust(new Rectangle(0, 0, 1000, 500)));
        Assert.Equal(new Rectangle(0, 56, 499, 888), new Rectangle(0, 0, 900, 1600).ScaleAdjust(new Rectangle(0, 0, 500, 1000)));
    }
}
