/*
 * Backs the activation window. The user enters an activation code, ActivationFunction is called
 * with it, and on success the response is kept and the window closes with a true dialog result; on
 * failure a message box explains why. ActivationFunction must be assigned by the caller before the
 * activate command runs. The call starts on a separate low-priority background thread, and its
 * result returns to the awaiting command through a TaskCompletionSource.
 */
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.Shared;
using RALDATIA.Common.Extensions;
using RALDATIA.Common.Resources;
using Localization = RALDATIA.Common.Resources.Localization;
using RALDATIA.UI.Common;
using GalraNo.DeviceManagement.Abstractions.Models;
using NLog;
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace RALDATIA.Services.UI.ViewModels
{
    public class ActivationWindowViewModel : ViewModelBase
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();


        public ActivationWindowViewModel()
        {
            ActivateCommand = new DelegateCommandAsync<IWindow>(OnActivate);
            CancelCommand = new DelegateCommand<IWindow>(OnCancel);
            Version = Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "1.0.0.0";
        }

        public void SetSplashImageSourcePath(string path)
        {
            // The path must be an absolute URI or file path that Uri accepts; a relative string
            // throws.
            SplashImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(path));
        }

        public System.Windows.Media.ImageSource SplashImageSource { get; private set; }

        public string Version { get; set; }

        public string ActivationCode { get; set; }

        public ConfirmActivationResponse ActivationResponse { get; private set; }

        public ICommand ActivateCommand { get; }


        public ICommand CancelCommand { get; }


        public Func<string, Task<OperationResult<ConfirmActivationResponse>>> ActivationFunction { get; set; }


        private async Task OnActivate(IWindow window)
        {
            // Null and empty codes are refused before any call is made, but whitespace is not.
            if (string.IsNullOrEmpty(ActivationCode))
            {
                MessageBox.Show(Localization.PlsEnterActCode, Localization.ActFailed, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            OperationResult<ConfirmActivationResponse> activationResult;
            // The busy scope covers only the activation call and ends before the result is
            // handled.
            using (BeginBusyScope())
            {
                activationResult = await Activate(ActivationCode);
            }
            if (activationResult.IsSuccess)
            {
                ActivationResponse = activationResult.Data;
                window.DialogResult = true;
                window.Close();
            }
            else
            {
                _logger.Error($"Activation failed. Message {activationResult.Message}");
                // For a firmware mismatch, Message is used as a resource key suffix: Message "X"
                // looks up "ActivationFailed.X", which is followed by a shared closing line. Other
                // failures are formatted into ActFailedF.
                if (activationResult.ErrorCode == RALDATIA.Agent.Shared.Enums.OperationResultCode.FirmwareVersionMismatch) {
                    MessageBox.Show(
                        Localization.ResourceManager.GetString("ActivationFailed." + activationResult.Message) 
                            + Environment.NewLine 
                            + Localization.ActivationFailed_EndMessage,
                        Localization.ActFailed, 
                        MessageBoxButton.OK, 
                        MessageBoxImage.Warning
                    );
                }
                else
                {
                    MessageBox.Show(
                        Localization.ActFailedF.FormatWith(activationResult.Message),
                        Localization.ActFailed,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error
                    );
                }
            }
        }

        /// <summary>
        /// Starts Run on a new background thread at lowest priority, then awaits the completion
        /// source that Run fills. Because the thread is a background thread, it does not keep the
        /// process alive.
        /// </summary>
        private async Task<OperationResult<ConfirmActivationResponse>> Activate(string activationCode)
        {
            TaskCompletionSource<OperationResult<ConfirmActivationResponse>> activationTaskCompletionSource = new TaskCompletionSource<OperationResult<ConfirmActivationResponse>>();
            Thread thread = new Thread(Run) { Priority = ThreadPriority.Lowest, IsBackground = true };
            thread.Start(new ActivationThreadData(activationCode, activationTaskCompletionSource));
            return await activationTaskCompletionSource.Task;
        }

        private async void Run(object target)
        {
            try
            {
                // Thread.Start takes a single object, so the code and the completion source travel
                // together in ActivationThreadData.
                ActivationThreadData data = (ActivationThreadData)target;
                // Awaits ActivationFunction and passes its result to the completion source that
                // Activate is awaiting.
                data.TaskCompletionSource.SetResult(await ActivationFunction(data.ActivationCode));
            }
            catch (Exception e)
            {
                _logger.Error(e, "Activation error");
            }
        }

        private void OnCancel(IWindow window)
        {
            // Cancel closes with a false dialog result and leaves ActivationResponse unset.
            window.DialogResult = false;
            window.Close();
        }

        private class ActivationThreadData
        {
            public string ActivationCode { get; }

            public TaskCompletionSource<OperationResult<ConfirmActivationResponse>> TaskCompletionSource { get; }

            public ActivationThreadData(string activationCode, TaskCompletionSource<OperationResult<ConfirmActivationResponse>> taskCompletionSource)
            {
                ActivationCode = activationCode;
                TaskCompletionSource = taskCompletionSource;
            }
        }
    }
}
