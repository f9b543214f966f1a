/*
 * Drives a Shelly relay device through its HTTP RPC interface as an InputOutput device.
 * Initialization can fetch a password from the credentials client, then builds an HttpClient aimed
 * at the device's /rpc/ path and wraps it in a ShellyClient. Every later operation goes through
 * SendCommand, which checks initialization first and turns exceptions into failed results.
 * CheckInt probes the device by reading its info once per instance and then the status of switch
 * 0. Release drops the client before the base class finalizes.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.InputOutput.Shelly.Generic.ShellyClientData;
using NLog;

namespace RALDATIA.InputOutput.Shelly.Generic
{
    /// <summary>
    /// Exported through MEF under IDeviceType, pairing a fixed Id with the InputOutputShelly
    /// implementation.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(IDeviceType))]
    public class InputOutputShellyType : IDeviceType
    {
        public Guid Id => new Guid("86429CDE-758B-4753-89CC-D7C199372343");
        public Type Type => typeof(InputOutputShelly);
    }

    public class InputOutputShelly : InputOutput<Options>
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set after the first successful device-info read and never cleared, so the model and
        /// version are logged at most once per instance, even across Release and re-initialization.
        /// </summary>
        private bool _versionIsPrinted = false;
        /// <summary>
        /// Null until InitializeImplementation runs and again after Release; the members below
        /// dereference it with ! inside lambdas that SendCommand invokes only after its
        /// IsInitialized check.
        /// </summary>
        private ShellyClient? _shellyClient;
        private readonly ICredentialsManagementClient _credentialsClient;

        public InputOutputShelly(ICredentialsManagementClient credentialsClient)
        {
            _credentialsClient = credentialsClient;
        }

        public override string ManufacturerName => "Shelly";
        public override string ModelName => "Generic";
        public override bool IsOutputWithAutoResetSupported => true;

        protected override async Task<DeviceOperationResult> InitializeImplementation()
        {
            string? pass = null;
            // With no credentials configured (Guid.Empty), pass stays null and requests are sent
            // without authentication.
            if (Options.CredentialsId != Guid.Empty)
            {
                // Returns a DependentOperation failure rather than asking the credentials client
                // for a secret before it has authenticated.
                if (!_credentialsClient.IsAuthInitialized)
                    return new DeviceOperationResult(false, "Wait for platform client initialization.", null, DeviceOperationFailReason.DependentOperation);

                pass = await _credentialsClient.GetSecret(Options.CredentialsId, CancellationToken.None);
                if (pass == null)
                    return new DeviceOperationResult(false, $"Cannot get pass for credentials '{Options.CredentialsId}'");
            }

            var handler = new HttpClientHandler();
            // An empty secret is treated like no secret; otherwise the handler answers the
            // device's authentication challenge as user admin.
            if (!string.IsNullOrEmpty(pass))
                handler.Credentials = new NetworkCredential("admin", pass);

            // The trailing slash keeps relative RPC names such as Switch.Set under /rpc/ when they
            // are resolved against this base.
            var httpClient = new HttpClient(handler)
            {
                BaseAddress = new Uri($@"http://{Options.IpAddress}/rpc/")
            };

            _shellyClient = new ShellyClient(httpClient);

            return await base.InitializeImplementation();
        }

        protected override async Task<DeviceOperationResult> CheckInt()
        {
            // Initializing is accepted as well as Initialized, so this check can run while
            // initialization is still in progress.
            if (State != DeviceState.Initialized && State != DeviceState.Initializing)
            {
                return new DeviceOperationResult(false, "Device is not initialized");
            }
            
            var res = await GetVersion();
            if (!res.IsSuccessful)
            {
                return res;
            }
            
            return new DeviceOperationResult(success: true);
        }

        public override async Task<DeviceOperationResult> Release()
        {
            if (State == DeviceState.Finalized)
                return new DeviceOperationResult(true, "Already finalized.");

            // Dropping the client means a later initialization builds a fresh HttpClient from the
            // current options.
            _shellyClient = null;

            return await base.Release();
        }

        private async Task<DeviceOperationResult> GetVersion()
        {
            if (_versionIsPrinted == false)
            {
                // A failure here returns before the flag is set, so the next check asks for the
                // device info again.
                var deviceInfo = await SendCommand(() => _shellyClient!.ShellyGetDeviceInfo(CancellationToken.None));
                if (deviceInfo.IsSuccessful == false)
                {
                   return deviceInfo;
                }

                _versionIsPrinted = true;
                _logger.Info($"Model: {deviceInfo.Data!.Model}. Ver: {deviceInfo.Data!.Ver}");
            }

            // Switch 0's status is requested on every check as the reachability test; only success
            // matters and the returned data is discarded.
            var res = await SendCommand(() => _shellyClient!.SwitchGetStatus(0, CancellationToken.None));
            if (!res.IsSuccessful)
            {
                return res;
            }

            return new DeviceOperationResult(success: true);
        }


        /// <summary>
        /// When the device is not ready, returns a failure carrying the IsInitialized message
        /// without calling func. Otherwise it runs func and wraps any exception as a failure whose
        /// message is the exception message plus one level of inner message: an outer message A
        /// with inner message B gives "A B".
        /// </summary>
        private async Task<DeviceOperationResult<T>> SendCommand<T>(Func<Task<T>> func)
        {
            var isInitialized = IsInitialized();
            if (isInitialized.IsSuccessful == false)
            {
                return new DeviceOperationResult<T>(false, isInitialized.Message);
            }

            try
            {
                var data = await func();
                return new DeviceOperationResult<T>(data, true);
            }
            catch (Exception e)
            {
                var m = e.Message;
                if (e.InnerException != null)
                {
                    m = m + " " + e.InnerException.Message;
                }
                return new DeviceOperationResult<T>(false, m);
            }
        }

        public override async Task<DeviceOperationResult> Output(byte channel, bool on)
        {
            // No toggle timer is sent, so the output stays in the requested state.
            return await SendCommand(() => _shellyClient!.SwitchSet(channel, on, null, CancellationToken.None));
        }

        public override async Task<DeviceOperationResult> OutputWithAutoReset(byte channel, bool on,
            long resetTime)
        {
            // resetTime is in milliseconds and becomes whole seconds by integer division after the
            // int cast: 5000 gives 5, 1500 gives 1 and 999 gives 0.
            return await SendCommand(() => _shellyClient!.SwitchSet(channel, on, (int)resetTime / 1000, CancellationToken.None));
        }

        public override async Task<DeviceOperationResult<bool>> GetInput(byte channel)
        {
            var result = await SendCommand(() => _shellyClient!.InputGetStatus(channel, CancellationToken.None));
            if (!result.IsSuccessful)
            {
                return new DeviceOperationResult<bool>(false, result.Message);
            }
            // Only the input's State flag is returned; a failed call passes on the SendCommand
            // message.
            return new DeviceOperationResult<bool>(result.Data!.State, true);
        }
    }
}
