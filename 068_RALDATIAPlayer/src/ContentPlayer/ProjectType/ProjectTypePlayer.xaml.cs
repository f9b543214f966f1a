/*
 * Plays a project as a web page: the embedded browser opens the renderer page from the device's
 * local web server, identified by project and browser host ids. Init looks for the project's file
 * in the projects folder, builds the URL and the transition preview, then registers an
 * embedded-browser host bound to the player's window. When a media file that belongs to the
 * project finishes downloading, the player restarts itself on the UI thread. DeInit undoes the
 * subscription and the host registration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AutoMapper;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Interfaces.EmbeddedBrowser;
using RALDATIA.Common.Extensions;
using RALDATIA.Player.EmbeddedBrowser;
using RALDATIA.WINAPI;
using GalraNo.Common.Domain.Enums;
using PubSub;

namespace RALDATIA.Player.ContentPlayer.ProjectType;

public class ProjectTypePlayer : WebType.WebTypePlayer
{
	#region Private members

	private readonly IEmbeddedBrowsersManager _embeddedBrowsersManager;
	private readonly EmbeddedBrowsersHost _embeddedBrowsersHost;
	private readonly IDeviceInfoProvider _deviceInfoProvider;
	private readonly IProjectsRepository _projectRepository;
	private readonly IDownloadService _downloadService;
	private Guid? _previewFileId = null;

	#endregion

	#region Overrides

	public override IEnumerable<ContentType> ContentType => new[] { GalraNo.Common.Domain.Enums.ContentType.Project };


	public ProjectTypePlayer(
		IFilesRepository fileRepository,
		IHistoryService historyService,
		IEmbeddedBrowsersManager embeddedBrowsersManager,
		IDeviceInfoProvider deviceInfoProvider,
		IVirtualKeyboardService virtualKeyboardService,
		ISubscriber subscriber,
		IProjectsRepository projectsRepository,
		IDownloadService downloadService,
		IAutomateAuthService automateAuthService,
		IMapper mapper)
		: base(
			  fileRepository,
			  historyService, deviceInfoProvider, virtualKeyboardService,
			  NLog.LogManager.GetCurrentClassLogger()
			  )
	{
		_embeddedBrowsersManager = embeddedBrowsersManager;
		_deviceInfoProvider = deviceInfoProvider;
		_projectRepository = projectsRepository;
		_downloadService = downloadService;
		// Subscribed here and removed in DeInit, so each player must be de-initialized or the
		// download service keeps it alive.
		_downloadService.ContentUpdated += OnDownloadServiceContentUpdated;

		_embeddedBrowsersHost = new EmbeddedBrowsersHost(virtualKeyboardService, deviceInfoProvider, subscriber, automateAuthService, mapper);
		AudioVolume = 1.0;
	}

	/// <summary>
	/// Only media updates count, and only when the updated id is among the files of the current
	/// project. Stop and Play(false) are run synchronously on the UI dispatcher because the event
	/// may come from another thread.
	/// </summary>
	private void OnDownloadServiceContentUpdated(object sender, ContentUpdatedEventArgs e)
	{
		if (e.ContentType == GalraNo.Common.Domain.Enums.ContentType.Media)
		{
			var fileIds = _projectRepository.GetFilesIds(ContentId);

			if (fileIds.Contains(e.ContentId))
			{
				Application.Current.Dispatcher.Invoke(Stop);
				Application.Current.Dispatcher.Invoke(() => Play(false));
			}
		}
	}

	public override void Init(Guid contentId, BasePlayer parentPlayer, object contentData = null, SolidColorBrush background = null, Stretch stretch = Stretch.None)
	{
		InitBase(contentId, parentPlayer, background, stretch);

		// The file name is matched on the play id in hyphenated form; when nothing matches,
		// FirstOrDefault gives null, which becomes an empty string that File.Exists rejects,
		// leading to the blank page.
		var destinationFile = Directory.GetFiles(FilesHelper.ProjectsFolderPath).FirstOrDefault(i => i.IndexOf($"{ContentPlayId:D}", StringComparison.Ordinal) != -1) ?? string.Empty;

		string url;
		if (File.Exists(destinationFile))
			url = $"{_deviceInfoProvider.WebServerUrl}/renderer/index.html?projectId={ContentPlayId:D}&hostId={_embeddedBrowsersHost.Id}";
		else //поломанный проект (в нем нет файла еще) - секундное ожидание пока подгрузится и проиграется заставка 
			url = "about:blank";

		InitInternal(url);
		InitPreview();

		// The host is registered only after the browser control exists; SetParentWindow takes a
		// delegate so the root control is read when it is needed rather than now.
		_embeddedBrowsersManager.RegisterHost(_embeddedBrowsersHost);
		_embeddedBrowsersHost.SetParentWindow(MainPlayerWindow, () => WebControl.RootControl, ContentPlayId);
	}

	protected override void InitInternal(string contentPath)
	{
		//wacky solution
		//when we use preview we switch page only after animation is finished
		//that's why transition is glitchy
		//we can't check transition supported or not. we have animation time recorded but no effect type here.
		ShowAfterPageLoaded = IsRootPlayer;

		base.InitInternal(contentPath);
	}

	protected override void DeInit()
	{
		base.DeInit();
		// The order here undoes Init: the subscription is removed and the host is invalidated
		// before it is unregistered from the manager.
		_downloadService.ContentUpdated -= OnDownloadServiceContentUpdated;
		_embeddedBrowsersHost.Invalidate();
		_embeddedBrowsersManager.UnRegisterHost(_embeddedBrowsersHost);
	}

	protected override void PlayInternal()
	{
		// With a preview image set, the web content stays collapsed and only the transition image
		// is shown, and the base play is skipped.
		if (_previewFileId == null)
		{
			base.PlayInternal();
		}
		else
		{
			Visibility = Visibility.Collapsed;
			TransitionImageVisibility = Visibility.Visible;
		}
	}

	protected override void InitPreview()
	{
		// The preview is loaded only when the parent supports transition effects; otherwise any
		// previous preview is cleared so PlayInternal takes the normal web path.
		if (!ParentPlayerTransitionEffectSupported)
		{
			_previewFileId = null;
			ImageForTransition = null;
		}
		else
		{
			// If the project is not in the repository, the null-conditional leaves the id null.
			_previewFileId = _projectRepository.Get(ContentId)?.PreviewFileId;
			ImageForTransition = GetPreviewImage();
		}
	}

	public BitmapSource GetPreviewImage()
	{
		if (_previewFileId == null)
			return null;

		var file = FilesHelper.GetFilePath(FilesHelper.FilesFolderPath, _previewFileId.ToString(), -1);
		var img = FilesHelper.GetFileAsBitmapImage(file);
		return img;
	}
	#endregion
}
