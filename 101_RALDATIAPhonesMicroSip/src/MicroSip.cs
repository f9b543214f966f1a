/*
 * Drives an external MicroSIP softphone as a Phone device by launching its executable with
 * command-line arguments and by steering its windows through a window manager. The first
 * successful initialization finds the executable, can rewrite MicroSIP's ini so that its call
 * events run generated batch files, and builds the two managers that the call and video-window
 * methods rely on. Those batch files start this application again with a Phone command, and the
 * command comes back through ProcessCommand. Starting a call publishes a player top-most request
 * of true, hanging up or resetting publishes false, and each operation then defers to the base
 * Phone implementation.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.WINAPI;
using NLog;
using PubSub;
using Microsoft.Win32;

namespace RALDATIA.Phones.MicroSip
{
	public class MicroSip : Phone<Options>
	{
		private readonly Logger _logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Both managers stay null until the first initialization creates them.
		/// </summary>
		private MicroSIPWindowManager _microsipWindowsManager;
		private MicroSipManager _microsipManager;

		public override string ManufacturerName { get { return "www.microsip.org"; } }
		public override string ModelName { get { return "MicroSip"; } }

		public MicroSip(IPublisher publisher)
			: base(publisher)
		{
		}

		/// <summary>
		/// Cleared only after discovery and manager setup succeed, so later initializations go
		/// straight to the base implementation.
		/// </summary>
		bool _firstInitialization = true;

		protected override async Task<DeviceOperationResult> InitializeImplementation()
		{
			if (_firstInitialization)
			{
				if (String.IsNullOrEmpty(Options.AppPath))
				{
					// Reads the key's default value as the install folder; a missing key or value
					// yields null through ?. and fails initialization.
					var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\MicroSip", false);
					var path = key?.GetValue("");
					if (path is null)
					{
						_logger.Info("App path was not defined. Autodiscover failed. Make sure that the full version (not portable) of MicroSip is installed.");
						// Kept set on failure, so a retry repeats discovery and manager setup.
						_firstInitialization = true;
						return new DeviceOperationResult(false);
					}

					Debug.Assert(path != null, "path != null");
					// Written back into Options so that CheckInt, FindIniFile and every process
					// start use the discovered path.
					Options.AppPath = Path.Combine(path.ToString(), "microsip.exe");
					_logger.Info($"App path was not defined. Autodiscovered: {Options.AppPath}");
				}

				if (Options.ConfigMicroSip)
				{
					// The result has three states: true means the ini was rewritten, false means
					// an error, and null means nothing needed changing.
					var res = CheckAndFixConfiguration();
					if (res == true)
					{
						_logger.Info("MicroSip configuration adjusted");
					}
					else if (res == false)
					{
						_logger.Info("Check MicroSip configuration error");
					}
					else
					{
						_logger.Info("MicroSip configuration OK");
					}
				}

				_microsipManager = new MicroSipManager(Options.AppPath);
				if (!_microsipManager.Initialize())
				{
					_firstInitialization = true;
					return new DeviceOperationResult(false);
				}
				_microsipWindowsManager = new MicroSIPWindowManager();
			}
			_firstInitialization = false;
			return await base.InitializeImplementation();
		}

		protected override Task<DeviceOperationResult> CheckInt()
		{
			// Only checks that the executable file exists at the configured path.
			return Task.FromResult(File.Exists(Options.AppPath) ? new DeviceOperationResult(true) : new DeviceOperationResult(false, "Path to MicroSip app is not valid"));
		}

		public override DeviceOperationResult Call(string number)
		{
			Publisher.Publish(new Messages.PlayerTopMostRequest(true));
			_microsipWindowsManager.StartControlWindowsVisibility();
			// An audio call is placed by launching MicroSIP with the number as its only argument,
			// while video calls go through the manager instead.
			StartMicrosipProcess(number);
			return base.Call(number);
		}

		public override DeviceOperationResult VideoCall(string number, Rectangle remoteVideoWindow)
		{
			ThrowIfNotInitialized();
			Publisher.Publish(new Messages.PlayerTopMostRequest(true));
			_microsipWindowsManager.StartControlWindowsVisibility();
			// The window manager is fully configured before the video call starts, and the remote
			// rectangle is passed unchanged, so X=10, Y=20, 640x480 gives those four values.
			_microsipWindowsManager.SetLocalVideoWindowVisibility(false);
			_microsipWindowsManager.SetRelativeWindow(RelativeWindow.Parent);
			_microsipWindowsManager.SetRemoteWindowPos(remoteVideoWindow.X, remoteVideoWindow.Y, remoteVideoWindow.Width, remoteVideoWindow.Height);
			_microsipManager.VideoCall(number);
			return base.VideoCall(number, remoteVideoWindow);
		}

		public override DeviceOperationResult Hangup()
		{
			_microsipWindowsManager.StopWatchForWindow();
			Publisher.Publish(new Messages.PlayerTopMostRequest(false));
			_microsipWindowsManager.StopControlWindowsVisibility();
			// Watching and visibility control stop before MicroSIP is launched with this switch.
			StartMicrosipProcess("/hangupall");
			return base.Hangup();
		}

		public override DeviceOperationResult Reset()
		{
			_microsipWindowsManager.StopWatchForWindow();
			Publisher.Publish(new Messages.PlayerTopMostRequest(false));
			_microsipWindowsManager.StopControlWindowsVisibility();
			StartMicrosipProcess("/exit");
			return base.Reset();
		}

		private void StartMicrosipProcess(string args)
		{
			ThrowIfNotInitialized();
			// The working directory is the executable's own folder.
			var dir = Path.GetDirectoryName(Options.AppPath);
			Debug.Assert(dir != null, "dir != null");
			var startInfo = new ProcessStartInfo(Options.AppPath)
			{
				Arguments = args,
				UseShellExecute = true,
				WorkingDirectory = dir
			};
			Process.Start(startInfo);
		}

		public override void ProcessCommand(string command, string data)
		{
			// Prefix match, so any command beginning with CallEnded stops DTMF capture, and it
			// does nothing when no capture is set.
			if (command.StartsWith("CallEnded"))
			{
				CaptureDtmf?.StopCapture();
			}

			base.ProcessCommand(command, data);
		}

		private bool? CheckAndFixConfiguration()
		{
			try
			{
				// The batch files sit beside this application's executable, which they start
				// again.
				var appFilePath = Process.GetCurrentProcess().MainModule.FileName;
				var appDirectory = Path.GetDirectoryName(appFilePath);
				Debug.Assert(appDirectory != null, "appDirectory != null");
				var callStartedCmdFile = Path.Combine(appDirectory, "CallStarted.bat");
				CheckFile(callStartedCmdFile, appFilePath, "CallStarted");

				var callEndedCmdFile = Path.Combine(appDirectory, "CallEnded.bat");
				CheckFile(callEndedCmdFile, appFilePath, "CallEnded");

				var callAnsweredCmdFile = Path.Combine(appDirectory, "CallAnswered.bat");
				CheckFile(callAnsweredCmdFile, appFilePath, "CallAnswered");

				var iniFile = FindIniFile();
				if (!File.Exists(iniFile))
				{
					_logger.Error("MicroSip configuration file not found.");
					return false;
				}

				var iniFileContent = File.ReadAllLines(iniFile);
				// Each CheckElement call can change the array in place and runs regardless of
				// earlier results, and cmdCallBusy points at the CallEnded batch file too.
				bool isChanged = CheckElement(iniFileContent, "cmdOutgoingCall", callStartedCmdFile);
				if (CheckElement(iniFileContent, "cmdCallStart", callAnsweredCmdFile))
				{
					isChanged = true;
				}

				if (CheckElement(iniFileContent, "cmdCallEnd", callEndedCmdFile))
				{
					isChanged = true;
				}

				if (CheckElement(iniFileContent, "cmdCallBusy", callEndedCmdFile))
				{
					isChanged = true;
				}

				if (isChanged)
				{
					// The running MicroSIP is closed before its ini is rewritten.
					KillMicroSipProcess();

					var backupIni = iniFile + ".bak";
					// A backup is made only when none exists, so an existing .bak keeps the
					// earlier copy and is never overwritten.
					if (!File.Exists(backupIni))
					{
						File.Move(iniFile, backupIni);
					}

					File.WriteAllLines(iniFile, iniFileContent);
					return true;
				}

				return null;
			}
			catch (System.Exception ex)
			{
				_logger.Error(ex, "Error adjust MicroSip configuration.");
				return false;
			}
		}

		private void CheckFile(string cmdFilePath, string appPath, string cmd)
		{
			if (!File.Exists(cmdFilePath))
			{
				// An existing file is left untouched. For cmd CallEnded, the new file runs the app
				// with ProcessInDevice and --Data "CallEnded %1", where %1 is the batch file's
				// first argument.
				File.WriteAllText(cmdFilePath, $"\"{appPath}\" ProcessInDevice --DeviceFunctionalClass Phone --Data \"{cmd} %1\"");
			}
		}

		private bool CheckElement(string[] iniFileContent, string param, string cmdFilePath)
		{
			// A missing key is not added and gives false. An entry that already contains the path
			// counts as correct; any other entry is replaced, for example with
			// cmdCallEnd="…\CallEnded.bat".
			var entry = iniFileContent.FirstOrDefault(l => l.StartsWith(param + "="));
			if (!String.IsNullOrEmpty(entry))
			{
				if (!entry.Contains(cmdFilePath))
				{
					ReplaceElement(iniFileContent, entry, param + "=\"" + cmdFilePath + "\"");
					return true;
				}
			}

			return false;
		}

		private void ReplaceElement(string[] array, string oldElement, string newElement)
		{
			// The old element came from this same array, so IndexOf finds its first equal line.
			var index = Array.IndexOf(array, oldElement);
			array[index] = newElement;
		}

		private string FindIniFile()
		{
			var iniPath = Options.AppPath;
			// Looks first for an ini beside the executable with the same base name, then in the
			// user's ApplicationData\microsip folder.
			var microsipTitle = Path.ChangeExtension(iniPath, "ini");
			if (File.Exists(microsipTitle))
			{
				return microsipTitle;
			}

			microsipTitle = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"microsip\microsip.ini");
			_logger.Info($"Microsip ini file path: {microsipTitle}");
			return microsipTitle;
		}

		private void KillMicroSipProcess()
		{
			try
			{
				// Only the first matching process is handled: it is asked to close, waited on for
				// up to 3000 ms, and killed if it is still running. Errors are ignored so that the
				// ini rewrite goes ahead.
				var processes = Process.GetProcessesByName("MicroSIP");
				if (processes.Length > 0)
				{
					var microsipProcess = processes[0];
					bool closed = false;
					if (microsipProcess.CloseMainWindow())
					{
						if (microsipProcess.WaitForExit(3000))
						{
							closed = true;
						}
					}

					if (!closed)
					{
						microsipProcess.Kill();
					}
				}
			}
			catch (System.Exception)
			{
			}
		}

		public override DeviceOperationResult HideVideoWindow()
		{
			// Both window methods need initialization and always report success.
			ThrowIfNotInitialized();
			_microsipWindowsManager.HideVideoWindow();
			return new DeviceOperationResult(true);
		}

		public override DeviceOperationResult ShowVideoWindow()
		{
			ThrowIfNotInitialized();
			_microsipWindowsManager.ShowVideoWindow();
			return new DeviceOperationResult(true);
		}
	}
}
