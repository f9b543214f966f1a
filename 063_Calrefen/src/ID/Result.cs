using System;

namespace Calrefen.ID
{
    /// <summary>
    /// Identifies the result of an ID Utility function call
    ///  * <seealso cref="IDCollect.Success"/>
    /// * <seealso cref="IDCollect.Fail"/>
    /// * <seealso cref="IDCollect.ApiNotInitialized"/>
    /// * <seealso cref="IDCollect.InvalidArgument"/>
    /// * <seealso cref="IDCollect.KeyNotFound"/>
    /// * <seealso cref="IDCollect.StateWrong" />
    /// * <seealso cref="IDCollect.DeviceNotFound"/>
    /// * <seealso cref="IDCollect.AccessDenied"/>
    /// * <seealso cref="IDCollect.NoValidLicense"/>
    /// * <seealso cref="IDCollect.DllNotLoaded"/>
    /// * <seealso cref="IDCollect.DllFunctionNotAvailable"/>
    /// </summary>
    public enum Result
    {
        /// <summary>
        /// The requested action has been performed successfully.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Unspecific failure.
        /// </summary>
        Fail = 1,

        /// <summary>
        /// Api not initialized, use IDCollect for initialization, try <see cref="Init"/>
        /// </summary>
        ApiNotInitialized = 2,

        /// <summary>
        /// One of the provided parameters are wrong or out of bounds
        /// </summary>
        InvalidArgument = 3,

        /// <summary>
        /// A label could not be accessed, e.g. on invalid events. Try via events.
        /// </summary>
        KeyNotFound = 4,

        /// <summary>
        /// The requested result is not available (e.g. on certain validations)
        /// </summary>
        ResultNotAvailable = 5,

        /// <summary>
        /// No supported hardware device could be found.
        /// </summary>
        DeviceNotFound = 6,

        /// <summary>
        /// The application does not have the right to perform the requested action
        /// </summary>
        AccessDenied = 7,

        /// <summary>
        /// An operation was executed using an invalid license.
        /// </summary>
        NoValidLicense = 8,

        /// <summary>
        /// (Actually unique and possibly temporary) Timeout in communication with field
        /// </summary>
        Timeout = 9,

        /// <summary>
        /// abort requested
        /// </summary>
        Aborted = 10,

        /// <summary>
        /// crop image failed
        /// </summary>
        CropFail = 16,

        /// <summary>
        /// image is blurry
        /// </summary>
        Blurry = 17,

        /// <summary>
        /// glare detected on image
        /// </summary>
        GlareDetected = 18,

        /// <summary>
        /// A DLL was not loaded in this application scope.
        /// Try Init or ScopeInit to solve this.
        /// Or add resource "IDCollect.Deploy.dll" to your project.
        /// </summary>
        DllNotLoaded = 0x1000,

        /// <summary>
        /// The called API function is implemented in a newer version of the DLL.
        /// Please lock the IDCollect Version with <see cref="IDCollect.ScopeInit"/>
        /// </summary>
        DllFunctionNotAvailable = 0x5000,
    }
}
