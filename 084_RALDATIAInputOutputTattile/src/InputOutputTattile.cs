/*
 * Drives a camera's relay outputs and digital inputs as an input/output device over the camera's
 * HTTP API. Initialization looks up credentials by the configured id, builds the API base address
 * and an HttpClient, and logs in through TattileClient before handing over to the base class.
 * Release disposes that client and clears the cached state. Output and input calls go through
 * SendCommand, which stops when the base class reports the device as not initialized and turns any
 * exception into a failed DeviceOperationResult instead of throwing.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using System.ComponentModel.Composition;
using System.Xml.Serialization;
using GalraNo.CredentialsManagement.Abstractions.Models;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.InputOutput.Tattile.TattileClientData;

namespace RALDATIA.InputOutput.Tattile
{
    /// <summary>
    /// Exported through MEF so the device host can find this device by its fixed Id and create
    /// InputOutputTattile.
    /// </summary>
    [Export(typeof(IDeviceType))]
    public class InputOutputTattileType : IDeviceType
    {
        public Guid Id => new("F64DF761-6299-45E3-BF5C-748C0D7BEAAE");
        public Type Type => typeof(InputOutputTattile);
    }

    public class InputOutputTattile : InputOutput<Options>
    {
        private const string ApiPath = "api/v1";
        /// <summary>
        /// These bounds are applied by OutputWithAutoReset, which clamps requests outside them
        /// instead of rejecting them.
        /// </summary>
        private const int MinAutoResetMs = 25;
        private const int MaxAutoResetMs = 5000;
        private const int RequestTimeoutSeconds = 5;

        private readonly ICredentialsManagementClient _credentialsClient;
        private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Makes CheckInt log the model, serial and firmware only on its first successful call;
        /// Release clears it so the next initialization logs again.
        /// </summary>
        private bool _versionIsPrinted;
        /// <summary>
        /// Null before a successful InitializeImplementation and after Release; command methods
        /// dereference it with ! inside SendCommand, after its IsInitialized check.
        /// </summary>
        private TattileClient? _tattileClient;

        public InputOutputTattile(ICredentialsManagementClient credentialsClient)
        {
            _credentialsClient = credentialsClient;
        }

        public override string ManufacturerName => "Tattile";
        public override string ModelName => "Generic";
        public override bool IsOutputWithAutoResetSupported => true;

        /// <summary>
        /// Each check returns a failure before anything is created, so a failed step leaves
        /// _tattileClient as it was. AuthClientNotInitialized separates a credentials client that
        /// is not ready from a configuration error.
        /// </summary>
        protected override async Task<DeviceOperationResult> InitializeImplementation()
        {
            if (Options.CredentialsId == Guid.Empty)
            {
                return new DeviceOperationResult(false, "Credentials are not set for the device.");
            }

            if (!_credentialsClient.IsAuthInitialized)
            {
                return new DeviceOperationResult(false, "Wait for platform client initialization.",
                    null, DeviceOperationFailReason.AuthClientNotInitialized);
            }

            CredentialsAuthDataDto? authData =
                await _credentialsClient.GetAuthData(Options.CredentialsId, CancellationToken.None);
            if (authData == null)
            {
                return new DeviceOperationResult(false,
                    $"Cannot get auth data for credentials '{Options.CredentialsId}'");
            }

            if (string.IsNullOrWhiteSpace(authData.Url))
            {
                return new DeviceOperationResult(false,
                    $"Address is not set for credentials '{Options.CredentialsId}'");
            }

            // The address must parse as absolute, so the credentials URL needs its scheme.
            if (!Uri.TryCreate(BuildBaseAddress(authData.Url), UriKind.Absolute, out Uri? baseAddress))
            {
                return new DeviceOperationResult(false,
                    $"Address '{authData.Url}' of credentials '{Options.CredentialsId}' is not valid.");
            }

            HttpClientHandler handler = new();
            // The certificate check is replaced only for https; for http the option has no effect.
            if (Options.IgnoreCertificateErrors && baseAddress.Scheme == Uri.UriSchemeHttps)
            {
                handler.ServerCertificateCustomValidationCallback =
                    HttpClientHandler.DangerousAcceptAnyServerCertificateValidator;
            }

            // The HttpClient owns the handler, and TattileClient owns the HttpClient, so disposing
            // TattileClient releases both.
            HttpClient httpClient = new(handler)
            {
                BaseAddress = baseAddress,
                Timeout = TimeSpan.FromSeconds(RequestTimeoutSeconds)
            };

            TattileClient tattileClient = new(httpClient, authData.ClientId, authData.Secret);
            try
            {
                // If login fails, the new client is disposed and the error names the camera
                // address, so no unusable client is stored.
                await tattileClient.Login(CancellationToken.None);
            }
            catch (Exception e)
            {
                tattileClient.Dispose();
                return new DeviceOperationResult(false,
                    $"Cannot log in to the camera '{baseAddress}'. {GetMessage(e)}");
            }

            _tattileClient = tattileClient;

            return await base.InitializeImplementation();
        }

        protected override async Task<DeviceOperationResult> CheckInt()
        {
            if (State != DeviceState.Initialized && State != DeviceState.Idle)
            {
                return new DeviceOperationResult(false, "Device is not initialized");
            }

            // Reading the device description serves as a connectivity and login check; a failed
            // read is returned unchanged.
            DeviceOperationResult<DeviceDescriptionResponse> deviceInfo = await SendCommand(() =>
                _tattileClient!.GetDeviceDescription(CancellationToken.None));
            if (!deviceInfo.IsSuccessful)
            {
                return deviceInfo;
            }

            if (!_versionIsPrinted)
            {
                _versionIsPrinted = true;
                _logger.Info(
                    $"Model: {deviceInfo.Data?.DeviceDescription}. Serial: {deviceInfo.Data?.SerialNumber}. Ver: {deviceInfo.Data?.FirmwareVersion}");
            }

            return new DeviceOperationResult(true);
        }

        public override async Task<DeviceOperationResult> Release()
        {
            // A finalized device returns early without touching the client.
            if (State == DeviceState.Finalized)
            {
                return new DeviceOperationResult(true, "Already finalized.");
            }

            _tattileClient?.Dispose();
            _tattileClient = null;
            _versionIsPrinted = false;

            return await base.Release();
        }

        public override async Task<DeviceOperationResult> Output(byte channel, bool on)
        {
            // Reading the current relay state first makes the method idempotent:
            // it toggles only when needed.
            DeviceOperationResult<string> status = await SendCommand(() =>
                _tattileClient!.GetRelayOutput(channel, CancellationToken.None));
            if (!status.IsSuccessful)
            {
                return status;
            }

            // "on" means the relay is closed. Only a case-insensitive "closed" counts as closed;
            // "opened", null or any other text counts as open, so Output(channel, false) then
            // succeeds without sending a request.
            bool isClosed = string.Equals(status.Data, TattileClient.StatusClosed,
                StringComparison.OrdinalIgnoreCase);
            if (isClosed == on)
            {
                return new DeviceOperationResult(true);
            }

            return await SendCommand(() => _tattileClient!.ToggleRelayOutput(channel, CancellationToken.None));
        }

        public override async Task<DeviceOperationResult> OutputWithAutoReset(byte channel, bool on, long resetTime)
        {
            // The reset period is limited to 25 to 5000 ms
            int duration = (int)Math.Clamp(resetTime, MinAutoResetMs, MaxAutoResetMs);
            // For example, 10000 ms becomes 5000 and 10 ms becomes 25, each with a warning; after
            // clamping, the int cast cannot overflow.
            if (duration != resetTime)
            {
                _logger.Warn(
                    $"The camera resets an output from {MinAutoResetMs} to {MaxAutoResetMs} ms, {resetTime} ms is requested. {duration} ms is used.");
            }

            // "on" is sent as the closed state for the given duration with zero delay.
            return await SendCommand(() =>
                _tattileClient!.SetRelayOutput(channel, on, duration, 0, CancellationToken.None));
        }

        public override async Task<DeviceOperationResult<bool>> GetInput(byte channel)
        {
            DeviceOperationResult<bool> result = await SendCommand(() =>
                _tattileClient!.GetDigitalInput(channel, CancellationToken.None));

            // Repackages the result; Data is true only when the camera reports the input as high.
            return result.IsSuccessful
                ? new DeviceOperationResult<bool>(result.Data, true)
                : new DeviceOperationResult<bool>(false, result.Message);
        }

        /// <summary>
        /// Turns a command that returns data into a result. An uninitialized device gives a failure
        /// carrying the base class message, and any exception from func becomes a failure message.
        /// </summary>
        private async Task<DeviceOperationResult<T>> SendCommand<T>(Func<Task<T>> func)
        {
            DeviceOperationResult isInitialized = IsInitialized();
            if (!isInitialized.IsSuccessful)
            {
                return new DeviceOperationResult<T>(false, isInitialized.Message);
            }

            try
            {
                T data = await func();
                return new DeviceOperationResult<T>(data, true);
            }
            catch (Exception e)
            {
                return new DeviceOperationResult<T>(false, GetMessage(e));
            }
        }

        /// <summary>
        /// Works like the generic overload for commands without data, but returns the IsInitialized
        /// result itself.
        /// </summary>
        private async Task<DeviceOperationResult> SendCommand(Func<Task> func)
        {
            DeviceOperationResult isInitialized = IsInitialized();
            if (!isInitialized.IsSuccessful)
            {
                return isInitialized;
            }

            try
            {
                await func();
                return new DeviceOperationResult(true);
            }
            catch (Exception e)
            {
                return new DeviceOperationResult(false, GetMessage(e));
            }
        }

        /// <summary>
        /// Appends only the first inner exception: "Request failed." with inner "Connection
        /// refused" gives "Request failed. Connection refused".
        /// </summary>
        private static string GetMessage(Exception e)
        {
            string errorMessage = e.Message;
            if (e.InnerException != null)
            {
                errorMessage += " " + e.InnerException.Message;
            }

            return errorMessage;
        }

        // The configured URL can be given either with or without the API path:
        // https://camera/ and https://camera/api/v1/ both can be used.
        private static string BuildBaseAddress(string url)
        {
            string trimmed = url.Trim().TrimEnd('/');
            return trimmed.EndsWith(ApiPath, StringComparison.OrdinalIgnoreCase)
                ? trimmed + "/"
                : trimmed + "/" + ApiPath + "/";
        }
    }

    /// <summary>
    /// Device settings read from XML attributes named after the properties. An empty CredentialsId
    /// makes InitializeImplementation fail.
    /// </summary>
    public class Options
    {
        [XmlAttribute(AttributeName = nameof(CredentialsId))]
        public Guid CredentialsId { get; set; }

        [XmlAttribute(AttributeName = nameof(IgnoreCertificateErrors))]
        public bool IgnoreCertificateErrors { get; set; }
    }
}
