/*
 * Plays a playlist by resolving a child player for each item and timing each item with dispatcher
 * timers. Init loads the playlist and wires five timers. PlayInternal prepares the first item and
 * calls PlayNextPage. PlayNextPage makes the prepared player visible, prepares the following item
 * at once, and starts the processing timer; that timer's tick stops the visible player and calls
 * PlayNextPage again. Items come from GetNormalPlayListItem in normal and shuffle order and from
 * the dynamic play service otherwise, skipping a file named by a release message. Nested playlist
 * players walk up ParentPlayer to share transition effects and the transition screenshot, and
 * background audio is switched by published messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common.Extensions;
using RALDATIA.Messages;
using RALDATIA.Player.BackgroundAudio;
using RALDATIA.Player.BackgroundAudio.Effects;
using RALDATIA.Player.ContentPlayer.BlackScreenType;
using RALDATIA.Player.ContentPlayer.ProjectType;
using RALDATIA.Player.ContentPlayer.PlaylistType.Effects;
using RALDATIA.Player.ContentPlayer.VideoType;
using RALDATIA.Player.Interfaces;
using RALDATIA.UI.Common;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;
using GalraNo.ProjectManagement.Domain.Shared;
using GalraNo.ProjectManagement.Domain.Shared.Enums;
using NLog;
using PubSub;
using Unity;
using PlaylistPlayerExtensions = RALDATIA.Player.ContentPlayer.PlaylistType.PlaylistPlayerExtensions;

namespace RALDATIA.Player.ContentPlayer.PlaylistType;

public class PlaylistTypePlayer : BasePlayer, IAudioSupported
{
    private readonly IUnityContainer _container;

    private readonly IPlaylistsRepository _playlistsRepository;
    private readonly IDownloadService _downloadService = default!;
    private readonly IVirtualKeyboardService _keyboardService;

    /// <summary>
    /// True after Player was last assigned, false after Player2; SetNextPlayer puts the next video
    /// into the other slot.
    /// </summary>
    private bool _usingFirstContentPlayer = true;
    private Playlist _playlist = default!;
    /// <summary>
    /// Expanded items with Played flags; GetNormalPlayListItem reorders it after each pick so
    /// played items come first.
    /// </summary>
    private List<PlayItem> _playlistItems = default!;

    private DispatcherTimer _takeScreenShotTimer = default!;
    private DispatcherTimer _transitionFinishedTimer = default!;
    private DispatcherTimer _processingTimer = default!;
    private DispatcherTimer _audioFadeEffectFinishedTimer = default!;
    private DispatcherTimer _backgroundAudioFadeEffectFinishedTimer = default!;

    private PlayerTransitionEffect? _effect= default!;
    private Visibility _transitionEffectImageVisibility;

    private BasePlayer? _player;
    private BasePlayer? _player2;
    /// <summary>
    /// The player currently shown; _nextPlayer holds the one prepared one step ahead of it.
    /// </summary>
    private BasePlayer? _visiblePlayer;

    private PlayItemWithPlayer? _nextPlayer;
    private readonly DynamicPlayService _dynamicPlayService;
    private readonly IPublisher _publisher;
    private readonly ISubscriber _subscriber;
    private bool _backgroundAudioIsPlaying = false;
    private double _audioVolume;
    private int _takeScreenShotTrigger;
    private BitmapSource _screenShotSource = default!;

    /// <summary>
    /// Outgoing transition of the item now playing, applied when the next item starts; null when
    /// that item is the last one that fits PlayInterval.
    /// </summary>
    private PlayerTransitionEffect? _prevItemEffect = default!;

    /// <summary>
    /// Set by the parent in PreparePage when this playlist is nested, to the parent item's display
    /// time; _playedInterval adds up elapsed item intervals against it.
    /// </summary>
    private TimeSpan? PlayInterval { get; set; }
    private TimeSpan _playedInterval = TimeSpan.Zero;
    /// <summary>
    /// Content id from a ReleaseFileMessage that selection skips until a FileReadyMessage clears
    /// it.
    /// </summary>
    private Guid? _releaseFileId = null;


    public PlaylistTypePlayer(IFilesRepository filesRepository, IPlaylistsRepository playlistsRepository,
        IDownloadService downloadService, IHistoryService historyService, IUnityContainer container, DynamicPlayService dynamicPlayService, 
        IPublisher publisher, IVirtualKeyboardService keyboardService, ISubscriber subscriber)
        : base(filesRepository, historyService, LogManager.GetCurrentClassLogger())
    {
        _playlistsRepository = playlistsRepository;
        _downloadService = downloadService;
        _container = container;

        _dynamicPlayService = dynamicPlayService;
        _publisher = publisher;
        _keyboardService = keyboardService;

        _subscriber = subscriber;

        // These three subscriptions are undone in DeInit; a new one must be paired there.
        _downloadService.ContentUpdated += OnDownloadServiceContentUpdated;
        _subscriber.Subscribe<ReleaseFileMessage>(this, OnReleaseFile);
        _subscriber.Subscribe<FileReadyMessage>(this, OnFileReady);

        // ReSharper disable once VirtualMemberCallInConstructor
        AudioVolume = 1;
    }

    protected override bool TransitionEffectSupported => true;

    public Visibility TransitionEffectImageVisibility
    {
        get => _transitionEffectImageVisibility;
        set => SetProperty(ref _transitionEffectImageVisibility, value);
    }

    public PlayerTransitionEffect? Effect
    {
        get => _effect;
        // The effect image is hidden for no effect or an immediate switch and shown for any
        // animated transition.
        set => SetProperty(ref _effect, value, () => TransitionEffectImageVisibility = value is null or { EffectKind: TransitionEffect.ImmediateSwitch }
            ? Visibility.Hidden
            : Visibility.Visible);
    }

    public BasePlayer? Player
    {
        get => _player;
        set => SetProperty(ref _player, value, () => _usingFirstContentPlayer = true);
    }

    public BasePlayer? Player2
    {
        get => _player2;
        set => SetProperty(ref _player2, value, () => _usingFirstContentPlayer = false);
    }

    public int TakeScreenShotTrigger
    {
        get => _takeScreenShotTrigger;
        set => SetProperty(ref _takeScreenShotTrigger, value);
    }

    public BitmapSource ScreenShotSource
    {
        get => _screenShotSource;
        set => SetProperty(ref _screenShotSource, value);
    }

    public double AudioVolume
    {
        get => _audioVolume;
        set => SetProperty(ref _audioVolume, value);
    }

    double IAudioSupported.OriginAudioVolume { get; set; }

    public override IEnumerable<GalraNo.Common.Domain.Enums.ContentType> ContentType => new[] { GalraNo.Common.Domain.Enums.ContentType.Playlist };

    public override string TemplateKey => "PlaylistContentTypePlayer";

    private bool IsPlaylistLoaded => _playlist != null;

    /// <summary>
    /// Timers run at Loaded priority and get their handlers here once; LoadData reads ContentPlayId
    /// and fills the item list.
    /// </summary>
    public override void Init(Guid contentId, BasePlayer? parentPlayer, object? contentData = null, SolidColorBrush? background = null, Stretch stretch = Stretch.Fill)
    {
        InitBase(contentId, parentPlayer, background, stretch);

        _transitionFinishedTimer = new DispatcherTimer(DispatcherPriority.Loaded);
        _takeScreenShotTimer = new DispatcherTimer(DispatcherPriority.Loaded);
        _processingTimer = new DispatcherTimer(DispatcherPriority.Loaded);
        _audioFadeEffectFinishedTimer = new DispatcherTimer(DispatcherPriority.Loaded);
        _backgroundAudioFadeEffectFinishedTimer = new DispatcherTimer(DispatcherPriority.Loaded);

        _takeScreenShotTimer.Tick += TakeScreenShotTriggerCallback!;
        _transitionFinishedTimer.Tick += TransitionEffectFinishedCallback!;
        _processingTimer.Tick += ProcessingTimer!;
        _audioFadeEffectFinishedTimer.Tick += AudioFadeEffectFinishedCallback!;
        _backgroundAudioFadeEffectFinishedTimer.Tick += BackgroundAudioFadeEffectFinishedCallback!;

        LoadData();
    }

    private void LoadData()
    {
        // Null when the playlist isn't stored yet; the item list then stays empty and PlayInternal
        // returns early.
        _playlist = _playlistsRepository.Get(ContentPlayId)!;
        if (_playlist == null)
        {
            Logger.Warn($"Error load playlist {ContentPlayId}. Not downloaded yet?");
        }

        // -1 until the first screenshot increments it.
        TakeScreenShotTrigger = -1;
        // Repeats are expanded here only for normal order and shuffle; the other modes take
        // their items from _dynamicPlayService, so each entry appears once.
        _playlistItems = _playlist?.Items?
            .Select(i => Enumerable.Repeat(i, _playlist.Shuffle.In(ShuffleType.Normal, ShuffleType.Shuffle) ? i.RepeatCount : 1))
            .SelectMany(i => i)
            .Select(i => new PlayItem(i))
            .ToList() ?? new List<PlayItem>();

        // The service is given the playlist even when it is null.
        _dynamicPlayService.Init(_playlist);
    }

    protected override void DeInit()
    {
        _downloadService.ContentUpdated -= OnDownloadServiceContentUpdated;
        _subscriber.Unsubscribe<ReleaseFileMessage>(this, OnReleaseFile);
        _subscriber.Unsubscribe<FileReadyMessage>(this, OnFileReady);
    }

    protected override void InitInternal(string? contentPath)
    {
    }

    protected override void PlayInternal()
    {
        if (!IsPlaylistLoaded)
            return;

        // The first call fills _nextPlayer, and PlayNextPage shows it and prepares the item after
        // it.
        PrepareNextPage();
        PlayNextPage();
    }

    protected override void InitPreview()
    {

    }

    /// <summary>
    /// Only video players occupy the two slots. The first goes into Player; later ones replace the
    /// slot not assigned last, disposing its old occupant. Example: Player=A, so B goes to Player2;
    /// then C disposes A and takes Player.
    /// </summary>
    private void SetNextPlayer(BasePlayer? player)
    {
        if (player is not VideoTypePlayer)
            return;

        // Init first player or second
        if (Player == null)
        {
            Player = player;
        }
        else
        {
            if (_usingFirstContentPlayer)
            {
                Player2?.Dispose();
                Player2 = player;
            }
            else
            {
                Player?.Dispose();
                Player = player;
            }
        }
    }

    /// <summary>
    /// Stopping first makes the timer fire once per item. OnReleaseFile also calls this directly to
    /// cut the current item short, and the full interval is still added to _playedInterval.
    /// </summary>
    protected void ProcessingTimer(object sender, EventArgs e)
    {
        _processingTimer.Stop();

        _visiblePlayer?.Stop();

        _playedInterval += ((DispatcherTimer)sender).Interval;
        PlayNextPage();
    }

    protected void PlayNextPage()
    {
        // Any open on-screen keyboard closes at each item switch.
        _keyboardService.CloseByExternalEvent();

        if (_nextPlayer == null)
            return;

        var prevPlayer = _visiblePlayer;

        _visiblePlayer = _nextPlayer.Player;

        // Players other than video aren't placed in a slot by SetNextPlayer, so they are put into
        // Player here, which also sets the slot flag.
        if (!Equals(_visiblePlayer, Player) && !Equals(_visiblePlayer, Player2))
        {
            Player = _visiblePlayer;
        }

        var playListItem = _nextPlayer.Item;

        // The following item is resolved and initialised now, a whole display period ahead of its
        // turn.
        PrepareNextPage();

        prevPlayer?.Dispose();

        // The effect entering this item is the previous item's outgoing effect; the first item of
        // a nested playlist borrows the nearest ancestor's pending effect.
        Effect = _prevItemEffect;
        if (Effect == null && !IsRootPlayer && !IsCurrentPlayerPlaylist)
        {
            Effect = GetParentPrevItemEffect();
        }

        var transitionEffectDuration = Effect?.EffectDuration ?? TimeSpan.Zero;
        // Display time includes the incoming transition unless it is int.MaxValue, which means
        // play without end. Example: effect 500 ms and DisplayTime 5000 give 5.5 s.
        var displayTime = playListItem.DisplayTime != int.MaxValue ? transitionEffectDuration + playListItem.DisplayTime.FromMilliseconds() : (playListItem.DisplayTime).FromMilliseconds();
        var transitionTime = playListItem.TransitionEffectDuration.FromMilliseconds();

        // If this item and its outgoing transition still fit in PlayInterval, keep its transition
        // for the next switch. Otherwise drop it and add its time to the display time. Example:
        // interval 20 s, 15 s played, 1 s transition, 5 s display gives 20 > 21 false, so the
        // display becomes 6 s.
        if (PlayInterval == null || PlayInterval > _playedInterval + transitionTime + displayTime)
        {
            {
                _prevItemEffect = new PlayerTransitionEffect(playListItem.TransitionEffect, transitionTime);
            }
        }
        else
        {
            _prevItemEffect = null;
            // Skips the addition for an endless item whose display time is int.MaxValue
            // milliseconds.
            if (Math.Abs(displayTime.TotalMilliseconds - Int32.MaxValue) > 1)
            {
                displayTime += transitionTime;
            }
        }
        //Workaround: because on video end there is a moment when last video frame disappears and then first video frame comes back, we take a screenshot 0.1 sec before display item finishes.
        TimeSpan delta = TimeSpan.FromSeconds(0.1);

        // Example: 5.5 s display takes the screenshot at 5.4 s; times of 0.1 s or less give zero.
        TimeSpan takeScreenshotDelta = displayTime > delta ? displayTime.Subtract(delta) : TimeSpan.Zero;
        _takeScreenShotTimer.Interval = takeScreenshotDelta;

        _transitionFinishedTimer.Interval = transitionEffectDuration;
        _processingTimer.Interval = displayTime;

        // The argument is false only when the visible item is itself a nested playlist.
        _visiblePlayer.Play(!IsCurrentPlayerPlaylist);

        if (playListItem.AudioFadeEffect)
        {
            ApplyAudioFadeEffect(_visiblePlayer, displayTime);
        }

        Effect?.PlayEffect();
        _processingTimer.Start();

        // A nested playlist item drives its own effect and screenshot timers in its own
        // PlayNextPage.
        if (!IsCurrentPlayerPlaylist)
        {
            _transitionFinishedTimer.Start();
            _takeScreenShotTimer.Start();
        }

        // Background audio is handled only while the visible player's parent supports audio with a
        // volume above zero.
        if (_visiblePlayer.ParentPlayer is IAudioSupported audioSupported && audioSupported.AudioVolume > 0d)
        {
            CheckBackgroundAudio(_visiblePlayer);

            // With fading background audio and a silent current item, the already prepared next
            // item is checked shortly before this one ends, so the background can fade out before
            // an item with sound.
            if (_playlist.BackgroundAudioFadeEffect && (_visiblePlayer is not IAudioSupported))
            {
                var nextPlayer = _nextPlayer?.Player;
                PreCheckBackgroundAudio(nextPlayer, displayTime);
            }
        }
    }

    /// <summary>
    /// An empty item Id gives a black screen. Volume is this player's volume times the item's
    /// volume, and a nested playlist gets the item's display time as its PlayInterval.
    /// </summary>
    protected BasePlayer PreparePage(PlaylistItem plItem)
    {
        // Default is BlackPlayer
        BasePlayer? player = plItem.Id != Guid.Empty 
            ? _container.ResolvePlayer(plItem.ContentType)
            : _container.Resolve<BlackScreenTypePlayer>();

        var background = new SolidColorBrush(_playlist.BackgroundColor.ToColor());
        player.Init(plItem.ContentId, this, null, background, plItem.DisplayType.ToStretch());

        if (player is IAudioSupported audioSupported)
        {
            audioSupported.AudioVolume = CalcAudioVolume(AudioVolume * plItem.AudioVolume);
            audioSupported.OriginAudioVolume = plItem.AudioVolume;
        }
        if (player is PlaylistTypePlayer playlistPlayer)
        {
            playlistPlayer.PlayInterval = plItem.DisplayTime.FromMilliseconds();
        }

        player.InitHistoryLogger(ContentPlayType);
        player.SetOrderItem(GalraNo.Common.Domain.Abstractions.Enums.OrderItemType.None, plItem.ParentPlaylistItemId);

        return player;
    }

    /// <summary>
    /// The counter rises on the outermost playlist player; for project items its preview image is
    /// also set there as the screenshot.
    /// </summary>
    protected void TakeScreenShotTriggerCallback(object? sender, EventArgs args)
    {
        _takeScreenShotTimer.Stop();
        
        PlaylistTypePlayer masterPlayer = GetMasterPlayer();

        masterPlayer.TakeScreenShotTrigger++;

        if (_visiblePlayer is ProjectTypePlayer projectPlayer)
        {
            masterPlayer.ScreenShotSource = projectPlayer.GetPreviewImage();
        }
    }

    /// <summary>
    /// When the transition ends, the new player is shown and the effect and the master player's
    /// screenshot are cleared.
    /// </summary>
    protected void TransitionEffectFinishedCallback(object? sender, EventArgs args)
    {
        _transitionFinishedTimer.Stop();

        _visiblePlayer.Show();

        var headPlaylist = GetMasterPlayer();

        Effect = null;

        headPlaylist.ScreenShotSource = null;
    }

    /// <summary>
    /// Tag carries the AudioFadeEffect that ApplyAudioFadeEffect started.
    /// </summary>
    protected void AudioFadeEffectFinishedCallback(object? sender, EventArgs args)
    {
        var timer = (DispatcherTimer)sender!;
        var effect = (AudioFadeEffect)timer.Tag;

        _audioFadeEffectFinishedTimer.Stop();
        effect.FadeOut();
    }

    protected void BackgroundAudioFadeEffectFinishedCallback(object? sender, EventArgs args)
    {
        var timer = (DispatcherTimer)sender!;

        // Tag carries the next item's player that PreCheckBackgroundAudio scheduled.
        BasePlayer? player = (BasePlayer)timer.Tag;

        _backgroundAudioFadeEffectFinishedTimer.Stop();
        CheckBackgroundAudio(player);
    }

    /// <summary>
    /// Stops background audio, every timer and both slots, and disposes the already prepared next
    /// player as well.
    /// </summary>
    protected override void StopInternal()
    {
        _publisher.Publish(new BackgroundAudioStop(HistoryId, true));
        _backgroundAudioIsPlaying = false;

        _takeScreenShotTimer?.Stop();
        _transitionFinishedTimer?.Stop();
        _processingTimer?.Stop();
        _audioFadeEffectFinishedTimer?.Stop();
        _backgroundAudioFadeEffectFinishedTimer.Stop();

        Player?.Stop();
        Player?.Dispose();
        Player = null;
            
        Player2?.Stop();
        Player2?.Dispose();
        Player2 = null;

        _effect = null;

        _prevItemEffect = null;

        if (_nextPlayer != null)
        {
            _nextPlayer.Player.Dispose();
        }
    }


    // Normal playlist mode item func
    private PlaylistItem? GetNormalPlayListItem()
    {
        // Played items are kept in front, so the unplayed ones form a tail starting at start. When
        // every item has been played, all flags are reset; an empty list returns null.
        int n = _playlistItems.Count;
        int start = _playlistItems.FindIndex(0, x => x.Played == false);

        // If no item available -> mark all as not played and recalc GetNormalPlayListItem
        if (start == -1)
        {
            // Now all items not played so find anyone
            _playlistItems.ForEach(j => j.Played = false);
            start = _playlistItems.FindIndex(0, x => x.Played == false);
        }
        if (start == -1)
            return null;

        int item2Index;
        if (_playlist.Shuffle == ShuffleType.Shuffle)
        {
            Random rnd = new Random();
            do
            {
                // Example: 4 items with 2 played gives start 2, so the pick is index 2 or 3.
                item2Index = rnd.Next(start, n);
            } while (_playlistItems[item2Index].Played);
        }
        else
        {
            // No shuffle
            item2Index = start;
        }

        _playlistItems[item2Index].Played = true;

        // Takes the item at item2Index before the reorder below moves it.
        PlayItem? nextPlayItem = _playlistItems.Skip(item2Index).FirstOrDefault();
        Debug.Assert(nextPlayItem != null, "nextPlayItem != null");

        // Now sort _playlistItems by Played field
        _playlistItems = _playlistItems.OrderByDescending(j => j.Played).ToList();

        return nextPlayItem.Item;
    }

    public void PrepareNextPage()
    {
        PlaylistItem? playItem = null;
        // Picks only when some item isn't the released file, trying up to 100 times to avoid it;
        // with nothing picked an endless black screen is used.
        if (_playlistItems.Any(x => x.Item.ContentId != _releaseFileId))
        {
            int attempts = 0;
            do
            { 
                playItem = _playlist != null && !_playlist.Shuffle.In(ShuffleType.Normal, ShuffleType.Shuffle)
                    ? _dynamicPlayService.GetNextItem()
                    : GetNormalPlayListItem();
                attempts++;
            } while (playItem.ContentId == _releaseFileId && attempts < 100);
        }
        playItem ??= PlaylistItem.BlackScreen(int.MaxValue);

        var player = PreparePage(playItem);
        SetNextPlayer(player);

        _nextPlayer = new PlayItemWithPlayer(player, playItem);
    }

    private void OnDownloadServiceContentUpdated(object? sender, ContentUpdatedEventArgs e)
    {
        var playlistIds = e.ContentType == GalraNo.Common.Domain.Enums.ContentType.File
            ? _playlistsRepository.GetFilesIds(ContentPlayId)
            : Array.Empty<Guid>();

        // && binds tighter than ||: restart when a file of this playlist changes during play, or
        // when this playlist itself changes and it is nested.
        if (playlistIds.Contains(e.ContentId) && IsPlaying || ContentPlayId == e.ContentId && IsPlaying && !IsRootPlayer) // is child playlist
        {
            // Stop, reload and play run on the UI thread because the timers and players live
            // there.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Stop();
                LoadData();
                Play();
            }));
        }
    }

    /// <summary>
    /// Fades in to the player's volume and schedules the fade-out 3 s before the item ends.
    /// Example: 10 s gives 7 s; items of 3 s or less get no fade-out.
    /// </summary>
    private void ApplyAudioFadeEffect(BasePlayer player, TimeSpan playListItemDuration)
    {
        if (player is IAudioSupported audioSupported)
        {
            var audioFadeEffect = new AudioFadeEffect();
            audioFadeEffect.Init(audioSupported);
            audioFadeEffect.FadeIn(audioSupported.AudioVolume);

            var fadeDuration = playListItemDuration - TimeSpan.FromMilliseconds(3000);
            if (fadeDuration > TimeSpan.Zero)
            {
                _audioFadeEffectFinishedTimer.Stop();
                _audioFadeEffectFinishedTimer.Interval = fadeDuration;
                _audioFadeEffectFinishedTimer.Tag = audioFadeEffect;
                _audioFadeEffectFinishedTimer.Start();
            }
        }
    }

    /// <summary>
    /// A new volume goes to the visible item when it has its own volume, cancelling any running
    /// fade. Otherwise it rescales the background audio, whose volume is a percentage.
    /// </summary>
    protected override void OnPropertyChanged([CallerMemberName]string? propertyName = null)
    {
        if (propertyName == nameof(AudioVolume))
        {
            if (_visiblePlayer is IAudioSupported audioSupported && audioSupported.OriginAudioVolume > 0d)
            {
                var audioFadeEffect = _audioFadeEffectFinishedTimer?.Tag as AudioFadeEffect;

                audioFadeEffect?.StopEffect();

                audioSupported.AudioVolume = CalcAudioVolume(AudioVolume * audioSupported.OriginAudioVolume);
            }
            else if (_playlist != null && _backgroundAudioIsPlaying)
            {
                _publisher.Publish(new BackgroundAudioVolume(HistoryId, AudioVolume * (_playlist.BackgroundAudioVolume / 100f)));
            }
        }
        

        base.OnPropertyChanged(propertyName);
    }

    /// <summary>
    /// The playlist's background audio plays while the given item has no sound of its own and stops
    /// while it has.
    /// </summary>
    private void CheckBackgroundAudio(BasePlayer? player)
    {
        var ownAudio = player is IAudioSupported audioSupported && audioSupported.AudioVolume > 0d;
        var backgroundAudio = _playlist != null
                              && (!string.IsNullOrEmpty(_playlist.BackgroundAudioUrl) || _playlist.BackgroundAudioItems?.Any() == true);
        if (ownAudio || !backgroundAudio)
        {
            // Messages go out only on a change of state, guarded by the flag.
            if (_backgroundAudioIsPlaying)
            {
                _publisher.Publish(new BackgroundAudioStop(HistoryId, false));
                _backgroundAudioIsPlaying = false;
            }
            return;
        }

        if (_backgroundAudioIsPlaying)
        {
            return;
        }

        // A URL source plays the URL; otherwise the item files are resolved to local paths.
        // Example volume: 0.5 × 80/100 = 0.4.
        var url = _playlist!.BackgroundAudioType == BackgroundAudioSourceType.Url ? _playlist.BackgroundAudioUrl : null;
        var files = url == null ? _playlist.BackgroundAudioItems.Select(x => FilesRepository.ResolvePath(x)).ToArray() : null;
        _publisher.Publish(new BackgroundAudioPlay(HistoryId, url, files, (float)(AudioVolume * (_playlist.BackgroundAudioVolume / 100f)),
            _playlist.BackgroundAudioFadeEffect));
        _backgroundAudioIsPlaying = true;
    }

    private void PreCheckBackgroundAudio(BasePlayer? player, TimeSpan playListItemDuration)
    {
        if (player is IAudioSupported)
        {
            //Workaround!
            //AudioLinkTypePlayer: Sound play lag after switching playlist item. 
            //VideoTypePlayer: Sound disappears at 25% and returns after second Play
            var delay = playListItemDuration - TimeSpan.FromMilliseconds(3250);

            if (delay > TimeSpan.Zero)
            {
                _backgroundAudioFadeEffectFinishedTimer.Stop();
                _backgroundAudioFadeEffectFinishedTimer.Interval = delay;
                _backgroundAudioFadeEffectFinishedTimer.Tag = player;
                _backgroundAudioFadeEffectFinishedTimer.Start();
            }
        }
    }


    /// <summary>
    /// Climbs while the parent is a playlist player and the current one isn't root, giving the
    /// outermost playlist player.
    /// </summary>
    private PlaylistTypePlayer GetMasterPlayer()
    {
        PlaylistTypePlayer current = this;

        while (!current.IsRootPlayer && current.ParentPlayer is PlaylistTypePlayer parent)
        {
            current = parent;
        }
            
        return current;
    }

    /// <summary>
    /// Exact type comparison, true when the visible item is a nested playlist player; needs
    /// _visiblePlayer set.
    /// </summary>
    private bool IsCurrentPlayerPlaylist => _visiblePlayer!.GetType() == GetType();

    /// <summary>
    /// Returns a copy of the nearest ancestor's pending effect, stopping at the first ancestor that
    /// isn't a playlist player.
    /// </summary>
    private PlayerTransitionEffect? GetParentPrevItemEffect()
    {
        BasePlayer? player = this.ParentPlayer;
        while (player != null)
        {
            if (player is PlaylistTypePlayer listPlayer)
            {
                if (listPlayer._prevItemEffect != null)
                {
                    return listPlayer._prevItemEffect.Copy();
                }
                else
                {
                    player = player.ParentPlayer;
                }
            }
            else
            {
                break;
            }
        }

        return null;
    }

    private void OnReleaseFile(ReleaseFileMessage message)
    {
        _releaseFileId = message.FileId;
        // Only acts when one of the slots holds the released file; on the UI thread it re-prepares
        // the next item if that is the same file, then advances at once.
        if (_player?.ContentId == _releaseFileId || _player2?.ContentId == _releaseFileId)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (_nextPlayer?.Item?.ContentId == _releaseFileId)
                {
                    this.PrepareNextPage();
                }
                this.ProcessingTimer(_processingTimer!, EventArgs.Empty);
            }));
        }
    }

    private void OnFileReady(FileReadyMessage _)
    {
        // The released file may be selected again.
        _releaseFileId = null;
    }
}
