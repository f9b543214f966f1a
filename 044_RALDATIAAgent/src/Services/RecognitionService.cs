/*
 * Sends camera frames to a recognition client for mask detection and republishes the results as an
 * event. Start stores the camera and modes and starts capture. Only if capture succeeds does it
 * create a cancellation source and launch a background task. That task subscribes to the camera's
 * NewFrame event, blocks until cancellation and then stops capture. Each frame handler is
 * throttled by a next-send timestamp; it copies the frame, awaits the client, maps the response to
 * Person entries and raises MaskRecognized. Stop cancels the source, which releases the blocked
 * task.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.RecognitionClient;
using RALDATIA.Agent.RecognitionClient.Dto;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Common;
using RALDATIA.Devices.Shared.Interfaces;
using NLog;

namespace RALDATIA.Agent.Services;

public class RecognitionService : IRecognitionService
{
    #region Fields and Props

    /// <summary>
    /// Both keys are read once in the constructor; when unset, the interval defaults to 500 ms and
    /// the confidence threshold to 0.7.
    /// </summary>
    public const string IntervalKey        = "Recognition.Interval";
    public const string ConfidenceKey      = "Recognition.Confidence";
    private readonly TimeSpan _sendInterval;
    private readonly double   _confidence;

    private CancellationTokenSource         _cancellationTokenSource;
    private readonly IRecognitionClient     _recognitionClient;
    private          ICamera                _camera;
    private          RecognitionMode[]      _modes;
    /// <summary>
    /// This is the earliest time the next frame may be sent. It starts at construction time, so the
    /// first frame after Start is sent.
    /// </summary>
    private          DateTime               _sendNextFrame = DateTime.Now;
    private readonly global::NLog.Logger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// A non-null token source means the service is started; Stop sets it back to null so Start can
    /// run again.
    /// </summary>
    private bool IsStarted => _cancellationTokenSource != null;

    #endregion

    public RecognitionService(IAppSettingsProvider appSettingsProvider, IRecognitionClient recognitionClient)
    {
        _sendInterval = appSettingsProvider.GetValueOrDefault(IntervalKey, TimeSpan.FromMilliseconds(500));
        _confidence = appSettingsProvider.GetValueOrDefault(ConfidenceKey, 0.7);
        _recognitionClient = recognitionClient;
    }

    #region Events

    public event EventHandler<RecognitionEventArgs<Person[]>> MaskRecognized;

    #endregion

    #region Public Methods

    /// <summary>
    /// Every branch returns an already completed task: a success result, a failure result carrying
    /// the camera's message, or a result built with true and "Already started" on a repeated call.
    /// </summary>
    public Task<OperationResult> Start(ICamera camera, RecognitionMode[] modes)
    {
        if (!IsStarted)
        {
            _camera = camera;
            _modes = modes;
            
            // Camera and modes are assigned before capture starts, so a failed start still
            // overwrites them.
            var res = _camera.StartCapture();
            if (res.IsSuccessful)
            {
                _cancellationTokenSource = new CancellationTokenSource();
                Task.Run(() => RecognitionThread(_cancellationTokenSource.Token));
                return Task.FromResult(new OperationResult());
            }
            else
            {
                _logger.Error($"Error start capture. Message: {res.Message}");
                return Task.FromResult(new OperationResult(res.Message));
            }
        }

        return Task.FromResult(new OperationResult(true, "Already started"));
    }

    /// <summary>
    /// Cancelling signals the token's wait handle, which wakes RecognitionThread so it stops
    /// capture; the source is then disposed and cleared.
    /// </summary>
    public void Stop()
    {
        if (_cancellationTokenSource != null)
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Runs on a thread-pool thread: it subscribes to frames, blocks that thread until the token is
    /// cancelled, and only then stops the camera.
    /// </summary>
    private void RecognitionThread(CancellationToken cancellationToken)
    {
        _camera.NewFrame += OnCaptureNewFrame;
        cancellationToken.WaitHandle.WaitOne();
        _camera.StopCapture();
    }

    /// <summary>
    /// An async void event handler. Errors inside the try are logged, and the finally always
    /// reschedules the next send one interval after the request ends. For example, a call ending at
    /// time T with the default 500 ms interval lets the next frame through only after T + 500 ms.
    /// </summary>
    private async void OnCaptureNewFrame(object sender, NewFrameEventArgs eventArgs)
    {
        // Frames are ignored unless the modes given to Start include Mask.
        if (_modes.Any(m => m == RecognitionMode.Mask))
        {
            if (DateTime.Now > _sendNextFrame)
            {
                // While the request is awaited, Now can never exceed MaxValue, so frames arriving
                // in the meantime are skipped instead of overlapping.
                _sendNextFrame = DateTime.MaxValue;
                try
                {
                    using (var copyStream = new MemoryStream())
                    {
                        // Rewinds the camera's frame stream before copying, then rewinds the copy
                        // so the client reads it from its start.
                        eventArgs.Frame.Seek(0, SeekOrigin.Begin);
                        await eventArgs.Frame.CopyToAsync(copyStream);
                        copyStream.Seek(0, SeekOrigin.Begin);
                        var maskRecognitionResult = await _recognitionClient.RecognizeMask(copyStream);
                        MaskRecognized?.Invoke(this, Map(maskRecognitionResult));
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, $"Error call recognition service: {ex.Message}");
                }
                finally
                {
                    _sendNextFrame = DateTime.Now + _sendInterval;
                }
            }
        }
    }

    /// <summary>
    /// Each prediction becomes a Person whose mask property is true only when its confidence is
    /// strictly above the threshold. With 0.7, a confidence of 0.7 gives false and 0.71 gives true.
    /// The image size is taken from the response metadata.
    /// </summary>
    private RecognitionEventArgs<Person[]> Map(MaskRecognitionDto dto)
    {
        var persons = dto.Prediction.Select(p => new Person
        {
            FaceContour = p.FaceContour,
            Properties = new Dictionary<string, object>() { { Person.PropertyMask, p.Confidence > _confidence } }
        }).ToArray();

        return new RecognitionEventArgs<Person[]>(new RecognitionResult<Person[]>() { ImageSize = dto.Meta.Size, Data = persons });
    }

    #endregion
}
