/*
 * Common lifecycle for content players. Init records the content, parent, background and stretch,
 * passes the subclass either an inline string or a resolved file path, then builds a preview. Play
 * and Show make the player visible and report the start of playing to the history service. Stop
 * hides it, reports the stop and begins a new history record. Players nest through ParentPlayer,
 * which links history records and multiplies audio volumes down the chain. Subclasses supply the
 * template key, content types and the Internal, InitPreview and DeInit hooks, and Dispose calls
 * DeInit.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.UI.Common;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;
using NLog;
using RALDATIA.Player.Interfaces;

namespace RALDATIA.Player.ContentPlayer
{
    public abstract class BasePlayer : ObservableObject, IDisposable
    {
        private readonly IHistoryService _historyService;
        private BitmapSource _imageForTransition;
        private Visibility _transitionImageVisibility;
        private Visibility _visibility;
        private Stretch _displayType;
        private SolidColorBrush _background;

        /// <summary>
        /// Set by Play. When true, the history start is held back until Show, so a player waiting
        /// for a transition is logged only once it is shown.
        /// </summary>
        private bool _waitTransitionEffect;

        protected BasePlayer(IFilesRepository fileRepository, IHistoryService historyService, Logger logger)
        {
            FilesRepository = fileRepository;
            _historyService = historyService;
            // Players start hidden and become visible only through Play, Show or a subclass.
            Visibility = Visibility.Hidden;
            TransitionImageVisibility = Visibility.Hidden;
            // Each history record gets its own id. Stop replaces it, so the next Play is reported
            // as a new record.
            HistoryId = Guid.NewGuid();
            Logger = logger;
        }

        protected Logger Logger { get; }

        /// <summary>
        /// Static, so one window is shared by every player instance; it is assigned from outside
        /// this class.
        /// </summary>
        public static IWindow MainPlayerWindow { get; set; }

        /// <summary>
        /// Null for a root player. It is set in InitBase and drives history nesting, transition
        /// support and audio volume.
        /// </summary>
        public BasePlayer ParentPlayer { get; private set; }

        protected Guid HistoryId { get; private set; }

        public BitmapSource ImageForTransition
        {
            get => _imageForTransition;
            set => SetProperty(ref _imageForTransition, value);
        }

        protected IFilesRepository FilesRepository { get; }

        /// <summary>
        /// True, if this type player supports transition effect
        /// </summary>
        protected virtual bool TransitionEffectSupported => false;

        /// <summary>
        /// True, if parent player supports transition effect
        /// </summary>
        protected bool ParentPlayerTransitionEffectSupported => ParentPlayer?.TransitionEffectSupported == true;

        public Visibility TransitionImageVisibility
        {
            get => _transitionImageVisibility;
            set => SetProperty(ref _transitionImageVisibility, value);
        }

        public Guid ContentId { get; protected set; }

        /// <summary>
        /// Type of order item, assigned, when inside player as content data is OrderId
        /// </summary>
        public OrderItemType? OrderItemType { get; protected set; }

        /// <summary>
        /// OrderItemId or MasterPlaylistId, used for logging OrderItem for Playing
        /// </summary>
        public Guid? OrderItemId { get; protected set; }

        public ContentPlayType ContentPlayType { get; protected set; }

        protected bool IsPlaying { get; private set; }

        public Visibility Visibility
        {
            get => _visibility;
            set => SetProperty(ref _visibility, value);
        }

        public SolidColorBrush Background
        {
            get => _background;
            set => SetProperty(ref _background, value);
        }

        public Stretch DisplayType
        {
            get => _displayType;
            set => SetProperty(ref _displayType, value);
        }

        public abstract string TemplateKey { get; }

        public abstract System.Collections.Generic.IEnumerable<ContentType> ContentType { get; }

        public virtual void Init(Guid contentId, BasePlayer parentPlayer, object contentData = null,
                                 SolidColorBrush background = null, Stretch stretch = Stretch.None)
        {
            LogInit(contentId);

            InitBase(contentId, parentPlayer, background, stretch);

            // если контекст от rest-репорта
            if (contentData is JsonElement element && element.ValueKind == JsonValueKind.String)
            {
                contentData = element.ToString();
            }

            // контент передается 
            if (contentData is string content)
            {
                InitInternal(content);
            }
            else if (ContentPlayId != Guid.Empty)
            {
                var path = FilesRepository.ResolvePath(ContentPlayId);

                InitInternal(System.IO.File.Exists(path) ? path : string.Empty);
            }

            // Runs after InitInternal so the subclass can build its preview from content that is
            // already opened.
            InitPreview();
        }

        protected abstract void InitInternal(string contentPath);

        /// <summary>
        /// Init base object fields
        /// </summary>
        protected void InitBase(Guid contentId, BasePlayer parentPlayer, SolidColorBrush background,
                                Stretch stretch)
        {
            ParentPlayer = parentPlayer;
            ContentId = contentId;
            Background = background;
            DisplayType = stretch;
        }

        public void InitHistoryLogger(ContentPlayType contentPlayType)
        {
            ContentPlayType = contentPlayType;
        }

        public void SetOrderItem(OrderItemType orderItemType, Guid orderItemId)
        {
            OrderItemType = orderItemType;
            OrderItemId = orderItemId;
        }

        /// <summary>
        /// Passing true defers the history start to Show. IsPlaying is set either way so Stop knows
        /// a stop may need reporting.
        /// </summary>
        public virtual void Play(bool waitTransitionEffect = false)
        {
            LogPlay();

            _waitTransitionEffect = waitTransitionEffect;

            if (!_waitTransitionEffect)
            {
                SendStartPlaying();
            }

            IsPlaying = true;
            // Visibility is set before PlayInternal so subclasses can override it there, for
            // example to show a transition image instead.
            Visibility = Visibility.Visible;
            PlayInternal();
        }

        public virtual void Stop()
        {
            // Hiding comes before the subclass stop, so the player disappears before its content
            // is released.
            Hide();
            StopInternal();

            // A stop is reported only when the player was played, has a content id and has sent a
            // start at some point.
            if (IsPlaying)
            {
                if (ContentId != Guid.Empty)
                {
                    if (_wasSentStartPlaying)
                    {
                        _historyService.StopPlaying(HistoryId);
                    }
                }

                IsPlaying = false;
            }
            
            HistoryId = Guid.NewGuid();
        }

        public virtual void Show()
        {
            if (_waitTransitionEffect)
            {
                SendStartPlaying();
            }

            Visibility = Visibility.Visible;
            TransitionImageVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Set by the first start report and not cleared afterwards.
        /// </summary>
        private bool _wasSentStartPlaying;
        private void SendStartPlaying()
        {
            if (ContentId != Guid.Empty)
            {
                // The parent's HistoryId nests this record under the parent's record. Only the
                // first content type is reported.
                _historyService.StartPlaying(HistoryId, ParentPlayer?.HistoryId, ContentId, ContentType.FirstOrDefault(),
                                             ContentPlayType, OrderItemType, OrderItemId);
                _wasSentStartPlaying = true;
            }
        }

        protected abstract void PlayInternal();

        protected abstract void StopInternal();

        protected abstract void InitPreview();

        public virtual void Hide()
        {
            TransitionImageVisibility = Visibility.Collapsed;
            Visibility = Visibility.Collapsed;
        }

        protected abstract void DeInit();

        /// <summary>
        /// Only the subclass cleanup runs here; Stop is not called.
        /// </summary>
        public void Dispose()
        {
            DeInit();
        }

        /// <summary>
        /// Calc related volume considering all parent players
        /// </summary>
        public double CalcParentAudioVolume()
        {
            // Multiplies the AudioVolume of every audio-supporting ancestor, skipping ancestors
            // without audio, and leaves out this player's own volume. Example: a parent at 0.5
            // whose parent is an audio root at 0.8 gives 1 × 0.8 × 0.5 = 0.4. A root player
            // returns 1.
            return ParentPlayer is IAudioSupported audioSupported
                       ? ParentPlayer.CalcParentAudioVolume() * audioSupported.AudioVolume
                       : ParentPlayer?.CalcParentAudioVolume() ?? 1;
        }

        public double CalcAudioVolume(double initialValue)
        {
            // Example: with ancestors giving 0.4, an initial value of 0.75 becomes 0.3.
            return CalcParentAudioVolume() * initialValue;
        }

        public bool IsRootPlayer => ParentPlayer == null;

        public Guid ContentPlayId => ResolveContentPlayId(ContentId);

        public Guid ResolveContentPlayId(Guid contentId)
        {
            // In preview mode every content id maps to the fixed preview id, so the file lookup in
            // Init uses the preview content.
            if(ContentPlayType == ContentPlayType.Preview)
            {
                // при превью всегда определенный контент
                return RALDATIA.Agent.Shared.Constants.PreviewContentId;
            }

            return contentId;
        }

        /// <summary>
        /// Shared by all players; it picks each player's template through its TemplateKey.
        /// </summary>
        public static DataTemplateSelector TemplateSelector { get; set; } = new PlayerContentSelector();

        protected virtual void LogPlay()
        {
            Logger.Trace("Play");
        }

        protected virtual void LogInit(Guid contentId)
        {
            Logger.Trace($"Init contentId {contentId}");
        }
    }
}
