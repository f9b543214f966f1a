/*
 * Plays a show board, a layout of several areas, each with its own content player. Init loads the
 * board by its play id, creates one area per board item and builds a slicer that maps the board
 * and its items to rectangles. PlayInternal shows and plays every area, and AdjustResizeEvent then
 * recomputes all rectangles whenever the player's size changes or it is initialized. Download
 * updates and file-release messages restart the board or stop the affected areas on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common.Extensions;
using RALDATIA.Messages;
using RALDATIA.Player.ContentPlayer.ImageType;
using RALDATIA.UI.Common;
using GalraNo.Common.Domain.Enums;
using GalraNo.ProjectManagement.Domain.Shared;
using PubSub;
using Unity;

namespace RALDATIA.Player.ContentPlayer.ShowBoard;

public class ShowBoardTypePlayer : BasePlayer
{
	#region Private members

	private double _width;
	private double _height;
	private double _boardWidth;
	private double _boardHeight;
	private double _boardTop;
	private double _boardLeft;

	private ObservableCollection<ShowBoardArea> _areas;
	private ICommand _onSizeChangedCommand;
	private ICommand _onInitialized;

	private readonly IDownloadService _downloadService;
	private readonly IShowBoardsRepository _showBoardsRepository;
	private readonly IUnityContainer _unityContainer;
	private readonly ISubscriber _subscriber;

	private ShowBoardSlicer _slicer = null;

	private RALDATIA.Agent.Shared.Models.ShowBoard _curShowBoard;

	/// <summary>
	/// Play id of the loaded board, kept so the board can be reloaded on restart and matched
	/// against download updates.
	/// </summary>
	private Guid _lastPlayingId = Guid.Empty;

	#endregion

	#region Properties

	public override string TemplateKey => "ShowBoardContentTypePlayer";

	public ObservableCollection<ShowBoardArea> Areas
	{
		get => _areas;
		set => SetProperty(ref _areas, value);
	}

	public ICommand OnSizeChangedCommand
	{
		get => _onSizeChangedCommand;
		set => SetProperty(ref _onSizeChangedCommand, value);
	}
	public ICommand OnInitializedCommand
	{
		get => _onInitialized;
		set => SetProperty(ref _onInitialized, value);
	}

	public double Height
	{
		get => _height;
		set => SetProperty(ref _height, value);
	}
	public double Width
	{
		get => _boardWidth;
		set => SetProperty(ref _boardWidth, value);
	}

	public double BoardTop
	{
		get => _boardTop;
		set => SetProperty(ref _boardTop, value);
	}

	public double BoardLeft
	{
		get => _boardLeft;
		set => SetProperty(ref _boardLeft, value);
	}

	public double BoardWidth
	{
		get => _width;
		set => SetProperty(ref _width, value);
	}

	public double BoardHeight
	{
		get => _boardHeight;
		set => SetProperty(ref _boardHeight, value);
	}
	#endregion

	#region Constructor

	public ShowBoardTypePlayer(
		IFilesRepository filesRepository,
		IDownloadService downloadService,
		IShowBoardsRepository sbRepository,
		IHistoryService history,
		IUnityContainer unityContainer,
		ISubscriber subscriber)
		: base(filesRepository, history, NLog.LogManager.GetCurrentClassLogger())
	{
		Areas = new ObservableCollection<ShowBoardArea>();

		OnSizeChangedCommand = new DelegateCommand(OnSizeChangedCommandDelegate);
		OnInitializedCommand = new DelegateCommand(OnInitializedCommandDelegate);

		_downloadService = downloadService;
		_showBoardsRepository = sbRepository;
		_unityContainer = unityContainer;
		_subscriber = subscriber;
		_downloadService.ContentUpdated += OnDownloadServiceContentUpdated;
		// Subscribed here and removed in DeInit, together with the download event.
		_subscriber.Subscribe<ReleaseFileMessage>(this, OnReleaseFile);
	}
	#endregion

	#region Overrides

	public override IEnumerable<ContentType> ContentType => new[] { GalraNo.Common.Domain.Enums.ContentType.ShowBoard };

	protected override void DeInit()
	{
		Areas.Clear();
		_downloadService.ContentUpdated -= OnDownloadServiceContentUpdated;
		_subscriber.Unsubscribe<ReleaseFileMessage>(this, OnReleaseFile);
	}

	public override void Init(Guid contentId, BasePlayer parentPlayer, object contentData = null, SolidColorBrush background = null, Stretch stretch = Stretch.None)
	{
		_lastPlayingId = ResolveContentPlayId(contentId);
		_curShowBoard = _showBoardsRepository.Get(_lastPlayingId);
		// If the board is not found, nothing is initialized and Areas stays as it was.
		if (_curShowBoard != null)
		{
			InitBase(contentId, parentPlayer, new SolidColorBrush(_curShowBoard.BackgroundColor.ToColor()), stretch);

			foreach (var item in _curShowBoard.Items)
			{
				// Items without a content type are treated as Graph.
				var contentType = item.ContentType ?? GalraNo.Common.Domain.Enums.ContentType.Graph;
				var area = new ShowBoardArea(_unityContainer, contentType);
				area.Init(this, ContentPlayType, item, _curShowBoard);
				Areas.Add(area);
			}

			// The slicer starts with an empty size; real geometry is only set in
			// AdjustResizeEvent.
			_slicer = new ShowBoardSlicer(_curShowBoard, System.Drawing.Size.Empty);
		}
	}

	/// <summary>
	/// Reloads the board from the repository with the current parent, background and stretch, so a
	/// restart picks up changed board data and rebuilds the areas that StopInternal cleared.
	/// </summary>
	protected void Play(Guid showBoardId)
	{
		Stop();
		Init(showBoardId, ParentPlayer, null, Background, DisplayType);
		base.Play(false);
	}

	/// <summary>
	/// Left empty because a board has no content path; its content comes from the areas built in
	/// Init.
	/// </summary>
	protected override void InitInternal(string contentPath)
	{

	}

	protected override void PlayInternal()
	{
		foreach (var area in Areas)
		{
			area.Show();
			area.Play();
		}

		// Layout runs after the areas are playing so each one gets its rectangle for the current
		// size.
		AdjustResizeEvent();
	}

	protected void OnSizeChangedCommandDelegate(object param)
	{
		AdjustResizeEvent();
	}
	protected void OnInitializedCommandDelegate()
	{
		AdjustResizeEvent();
	}

	protected void AdjustResizeEvent()
	{
		// Does nothing until Init has found a board. The current Width and Height are cut to whole
		// pixels before the slicer recomputes the board rectangle and the rectangle of each item.
		if (_slicer != null)
		{
			_slicer.SetNewSize(new(
				(int)Width,
				(int)Height));

			var br = _slicer.GetBoardRect();
			BoardLeft = br.X;
			BoardTop = br.Y;
			BoardWidth = br.Width;
			BoardHeight = br.Height;

			foreach (var item in Areas)
			{
				var ar = _slicer.GetAreaRect(item.ShowBoardItem);
				item.SetNewRect(ar);
			}
		}
	}
	#endregion

	#region Privates

	private void OnDownloadServiceContentUpdated(object sender, ContentUpdatedEventArgs e)
	{
		// A board restarts in two cases: a media file it shows in a non-image area is updated
		// while it plays, or the board itself is updated while this player is nested inside
		// another.
		var needRestart = false;

		//specific logic for ShowBoardTypePlayer
		if (e.ContentType == GalraNo.Common.Domain.Enums.ContentType.Media)
		{
			var hasMedia = Areas
				.Where(x => x.ShowBoardItem.ContentId == e.ContentId)
				.Any(x => x.Player is not ImageTypePlayer);

			needRestart = IsPlaying && hasMedia;
		}

		if (needRestart || (e.ContentId == _lastPlayingId && !IsRootPlayer))
		{
			Application.Current.Dispatcher.Invoke(Stop);
			Application.Current.Dispatcher.Invoke(() => Play(_lastPlayingId));
		}
	}

	protected override void StopInternal()
	{
		foreach (var area in Areas)
		{
			area.Stop();
		}
		// Areas is emptied after stopping, so areas exist again only once Init rebuilds them.
		Areas.Clear();
	}

	protected override void InitPreview()
	{
	}

	private void OnReleaseFile(ReleaseFileMessage message)
	{
		// Only non-image areas showing the released file are stopped; the filter runs before the
		// dispatcher call, and when nothing matches the call is skipped.
		var areasWithFile = Areas
			.Where(x => x.ShowBoardItem.ContentId == message.FileId)
			.Where(x => x.Player is not ImageTypePlayer)
			.ToArray();

		if (!areasWithFile.Any())
		{
			return;
		}

		Application.Current.Dispatcher.Invoke(() =>
		{
			foreach (var area in areasWithFile)
			{
				area.Stop();
			}
		});
	}

	#endregion
}
