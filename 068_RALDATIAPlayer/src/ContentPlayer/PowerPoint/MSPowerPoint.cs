/*
 * Wraps an out-of-process PowerPoint instance so that a presentation file can be opened read-only,
 * previewed as an image and run as a looping kiosk slide show in its own window. The intended
 * order is Open, then Play with a host window handle, then Show or Hide, and finally Dispose. Open
 * fills the application and presentation fields, and Play fills the slide-show window, view and
 * native handle. Show starts a half-second timer that resumes a paused show while the host's
 * top-level window has focus. Dispose releases the COM objects in reverse order of creation and
 * deletes preview images queued in a queue shared by all instances.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;
using RALDATIA.WINAPI;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;


namespace RALDATIA.Player.ContentPlayer.PowerPoint;

public class MSPowerPoint : IPowerPoint, IDisposable
{
	#region Private Fields

	private Application _mPPointApp;
	private Microsoft.Office.Interop.PowerPoint.Presentation _mPresentation;
	private SlideShowView _mView;
	private SlideShowWindow _ppSsWnd;
	private IntPtr _mPPointWndHandle;
	private IntPtr _hostWnd;
	private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
	/// <summary>
	/// Slide size in points, read from the slide master in Open; GetPreview uses it in place of the
	/// requested size when both sides are positive.
	/// </summary>
	private Size _slideSize;
	private readonly DispatcherTimer _pauseControlTimer;
	/// <summary>
	/// Set by Show and cleared by Hide, so that Play keeps the new slide-show window hidden until
	/// Show has been called.
	/// </summary>
	private bool _visible = false;

	#endregion

	#region Constructors

	public MSPowerPoint()
	{
		_slideSize = new Size();

		_pauseControlTimer = new DispatcherTimer
		{
			Interval = TimeSpan.FromSeconds(0.5)
		};
		_pauseControlTimer.Tick += _pauseControlTimer_Tick;
	}
	#endregion

	#region IPowerPoint Members

	public void Dispose()
	{
		// The timer is stopped first so its tick cannot touch the view while it is being exited
		// and released.
		_pauseControlTimer.Stop();

		// Each object is released in its own try/finally, so a failure on one still nulls the
		// field and the later objects are still released.
		try
		{
			if (_mView != null)
			{
				_mView.Exit();
				Marshal.ReleaseComObject(_mView);
			}
		}
		catch (Exception e)
		{
			_logger.Error(e, "Dispose PowerPoint view error");
		}
		finally
		{
			_mView = null;
		}

		try
		{
			if (_ppSsWnd != null)
			{
				Marshal.ReleaseComObject(_ppSsWnd);
			}
		}
		catch (Exception e)
		{
			_logger.Error(e, "Dispose PowerPoint window error");
		}
		finally
		{
			_ppSsWnd = null;
		}

		try
		{
			if (_mPresentation != null)
			{
				_mPresentation.Close();
				Marshal.ReleaseComObject(_mPresentation);
			}
		}
		catch (Exception e)
		{
			_logger.Error(e, "Dispose PowerPoint presentation error");
		}
		finally
		{
			_mPresentation = null;
		}

		try
		{
			// PowerPoint is quit only when no presentations remain open in it, so presentations
			// other code still has open in the same instance are not closed.
			if (_mPPointApp != null)
			{
				if (_mPPointApp.Presentations.Count == 0)
					_mPPointApp.Quit();
				Marshal.ReleaseComObject(_mPPointApp);
			}
		}
		catch (Exception e)
		{
			_logger.Error(e, "Dispose PowerPoint application error");
		}
		finally
		{
			_mPPointApp = null;
		}

		// Temporary preview files are deleted on a pool thread. The loop runs over the count taken
		// at the start and puts back any file that could not be deleted, so a file still in use is
		// retried by a later Dispose instead of being spun on here.
		ThreadPool.QueueUserWorkItem(_ =>
		{
			for (int i = TempFiles.Count - 1; i >= 0; --i)
			{
				if (TempFiles.TryDequeue(out string file) &&
					File.Exists(file))
				{
					bool done = false;
					try
					{
						File.Delete(file);
						done = true;
					}
					catch (Exception)
					{
					}
					if (!done)
						TempFiles.Enqueue(file);
				}
			}
		});
	}

	public System.Windows.Media.Imaging.BitmapSource GetPreview(Size size)
	{
		if (_mPresentation == null)
			return null;

		System.Windows.Media.Imaging.BitmapSource preview = null;
		// A known slide size overrides the size passed in; for example, a 960x540-point master
		// exports a 960x540 image whatever was requested.
		if (_slideSize.Width > 0 && _slideSize.Height > 0)
			size = _slideSize;
		try
		{
			if (_mPresentation.Slides.Count > 0)
			{
				var temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
				// Slides are indexed from 1 in PowerPoint, so this takes the first slide.
				var ppSlide = _mPresentation.Slides._Index(1);
				ppSlide.Export(temp, "png", size.Width, size.Height);
				// The exported file stays on disk while the bitmap may still read it, so it is
				// only queued here and removed in Dispose.
				TempFiles.Enqueue(temp);
				preview = new System.Windows.Media.Imaging.BitmapImage(new Uri(temp));
			}
			else
			{
				// A presentation with no slides gives an empty image rather than null, so callers
				// can tell it apart from a presentation that is not open.
				preview = new System.Windows.Media.Imaging.BitmapImage();
			}
		}
		catch (Exception e)
		{
			_logger.Error(e, "Fail generate preview for presentation");
		}
		return preview;
	}

	public void Hide()
	{
		_visible = false;
		if (_mPPointWndHandle == IntPtr.Zero)
			return;
		User32.ShowWindow(_mPPointWndHandle, ShowWindowFlags.HIDE);
	}

	public void Open(string filepath)
	{
		_mPPointApp = CreateApplication();
		if (_mPPointApp == null)
			return;

		try
		{
			// The arguments after the path are ReadOnly, Untitled and WithWindow: the file is
			// opened read-only, without binding to the source file and with no document window.
			_mPresentation =
				_mPPointApp.Presentations.Open(
					filepath,
					MsoTriState.msoTrue,
					MsoTriState.msoTrue,
					MsoTriState.msoFalse);
		}
		catch (Exception e)
		{
			_logger.Error("Fail open presentation:'" + e.Message + "'");
		}

		if (_mPresentation == null) // Для старого формата презентации ошибка HRESULT: 0x800A03EC (-2147352578) Microsoft PowerPoint    Невозможно открыть этот файл. (для русской версии офиса) https://support.microsoft.com/en-us/office/office-messages-3bc51b77-4244-4ceb-8efd-65d8b04b11dc#ID0EDCAG=General_information__not_enough_memory_to_perform_the_operation__grayed_options_or_commands
		{
			try
			{
				_mPresentation =
					_mPPointApp.Presentations.OpenOld(
						filepath,
						MsoTriState.msoTrue,
						MsoTriState.msoTrue,
						MsoTriState.msoFalse);
			}
			catch (Exception e)
			{
				_logger.Error("Fail open presentation old:'" + e.Message + "'");
			}
		}

		if (_mPresentation != null)
		{
			try
			{
				// The master's Width and Height are floats in points; the cast to int drops the
				// fraction, so 960.5 becomes 960.
				float width = _mPresentation.SlideMaster.Width;
				float height = _mPresentation.SlideMaster.Height;
				_slideSize = new Size((int)width, (int)height);
			}
			catch (Exception e)
			{
				_logger.Error("Fail to get presentation slide size:'" + e.Message + "'");
			}
		}
	}

	public IntPtr Play(IntPtr host)
	{
		_hostWnd = host;

		if (_mPresentation == null)
			return IntPtr.Zero;

		try
		{
			var settings = _mPresentation.SlideShowSettings;
			// Kiosk type, looping, all slides and slide timings make the show run unattended
			// without user input.
			settings.LoopUntilStopped = MsoTriState.msoTrue;
			settings.ShowType = PpSlideShowType.ppShowTypeKiosk;
			settings.RangeType = PpSlideShowRangeType.ppShowAll;
			settings.ShowScrollbar = MsoTriState.msoFalse;
			settings.AdvanceMode = PpSlideShowAdvanceMode.ppSlideShowUseSlideTimings;
			_ppSsWnd = settings.Run();
		}
		catch (Exception e)
		{
			_logger.Error(e, "Start Play PowerPoint error");
		}

		// The view and HWND of a freshly started show may not be ready yet, so up to five attempts
		// are made with 100 ms pauses between them, about 400 ms at most. If Run failed and the
		// window is null, every attempt fails and the handle left from before is returned.
		for (int retry = 0; retry < 5; ++retry)
		{
			if (retry > 0)
				Thread.Sleep(100);

			bool done = true;
			try
			{
				_mView = _ppSsWnd.View;
				_mView.PointerType = PpSlideShowPointerType.ppSlideShowPointerAlwaysHidden;
				_mView.AcceleratorsEnabled = MsoTriState.msoFalse;
				_mPPointWndHandle = _ppSsWnd.HWND;

				if (!_visible)
					User32.ShowWindow(_mPPointWndHandle, ShowWindowFlags.HIDE);
			}
			catch (Exception)
			{
				Debug.WriteLine($"ATTEMPT FAIL  {retry}");
				done = false;
			}

			if (done)
				break;
		}

		Debug.WriteLine($"REUTIR:    {_mPPointWndHandle}");
		return _mPPointWndHandle;
	}

	/// <summary>
	/// Walks the parent chain of the host handle to its top-level window. When the show is not
	/// running, for example because it was paused by a click, and that top-level window has focus,
	/// the slide-show window is pushed to the foreground and the show is resumed. Any error, such
	/// as a null view before Play, is ignored until the next tick.
	/// </summary>
	private void _pauseControlTimer_Tick(object sender, EventArgs e)
	{
		try
		{
			// Find root window
			var hostRootWnd = _hostWnd;
			IntPtr parent;
			while ((parent = User32.GetParent(hostRootWnd)) != IntPtr.Zero)
				hostRootWnd = parent;

			// Check active window
			var focusWnd = User32.GetFocus();
			if (_mView.State != PpSlideShowState.ppSlideShowRunning &&
				focusWnd == hostRootWnd)
			{
				WindowsHelper.ForceWindowIntoForeground(_mPPointWndHandle);
				_mView.State = PpSlideShowState.ppSlideShowRunning;
			}
		}
		catch (Exception)
		{
		}
	}

	public void Show()
	{
		// A missing view is reported only when Play has been given a host; before Play, the call
		// still marks the window visible and starts the timer.
		if (_mView == null && _hostWnd != IntPtr.Zero)
		{
			_logger.Error("PowerPoint window is null");
			return;
		}

		_visible = true;
		User32.ShowWindow(_mPPointWndHandle, ShowWindowFlags.SHOW);
		_pauseControlTimer.Start();
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// DisplayAlerts is set to none so PowerPoint does not open dialogs that would block unattended
	/// playback. Failure to create the application is logged and returns null, which makes Open do
	/// nothing.
	/// </summary>
	protected Microsoft.Office.Interop.PowerPoint.Application CreateApplication()
	{
		Microsoft.Office.Interop.PowerPoint.Application pptApp;

		try
		{
			pptApp = new Microsoft.Office.Interop.PowerPoint.ApplicationClass
			{
				DisplayAlerts = PpAlertLevel.ppAlertsNone
			};
		}
		catch (Exception e)
		{
			_logger.Error(e);
			return null;
		}

		// Errors from taskbar and Assistant settings are ignored, because the application is
		// usable without them.
		try
		{
			pptApp.ShowWindowsInTaskbar = MsoTriState.msoFalse;
			Assistant assistant = pptApp.Assistant;
			assistant.AssistWithAlerts = false;
			assistant.AssistWithHelp = false;
			assistant.AssistWithWizards = false;
			assistant.Visible = false;
		}
		catch (Exception)
		{
		}
		return pptApp;
	}

	#endregion

	#region Private Fields

	/// <summary>
	/// Static and concurrent, so previews exported by any instance are cleaned up by whichever
	/// instance disposes, including from the pool thread.
	/// </summary>
	private static readonly ConcurrentQueue<string> TempFiles = new ConcurrentQueue<string>();

	#endregion
}
