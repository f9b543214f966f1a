using System;
using System.Threading.Tasks;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Agent.Services.Interfaces
{
    /// <summary>
    /// Provides camera-based face and mask recognition capabilities.
    /// </summary>
    public interface IRecognitionService
    {
        /// <summary>
        /// Raised when one or more faces (with optional mask status) are recognized in camera frames.
        /// </summary>
        event EventHandler<RecognitionEventArgs<Person[]>> MaskRecognized;

        /// <summary>
        /// Starts face and/or mask recognition on the given camera.
        /// </summary>
        /// <param name="camera">The camera used as the video source for recognition.</param>
        /// <param name="modes">Recognition modes to activate (e.g. <see cref="RecognitionMode.Face"/>, <see cref="RecognitionMode.Mask"/>).</param>
        /// <returns>An <see cref="OperationResult"/> indicating whether recognition was started successfully.</returns>
        Task<OperationResult> Start(ICamera camera, RecognitionMode[] modes);

        /// <summary>
        /// Stops all active recognition processing.
        /// </summary>
        void Stop();
    }
}
