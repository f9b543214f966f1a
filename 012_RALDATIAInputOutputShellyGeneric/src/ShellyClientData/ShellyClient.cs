/*
 * Wraps the device's RPC methods as typed async calls. Each call builds a request object, posts it
 * to the RPC method name through the HttpClient Post extension and returns the deserialized
 * response. The classes below are the JSON bodies, with JsonPropertyName mapping the snake_case
 * fields toggle_after and was_on.
 */
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Client.Extensions;

namespace RALDATIA.InputOutput.Shelly.Generic.ShellyClientData
{

    public class ShellyClient
    {
        /// <summary>
        /// Supplied by the caller with its base address and credentials already set; this class
        /// never configures or disposes it.
        /// </summary>
        private readonly System.Net.Http.HttpClient _httpClient;

        public ShellyClient(System.Net.Http.HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        /// <summary>
        /// Returns device information
        /// </summary>
        /// <remarks>
        /// Get device ID, model and firmware version.
        ///
        /// </remarks>
        public async System.Threading.Tasks.Task<ShellyGetDeviceInfoResponse> ShellyGetDeviceInfo(System.Threading.CancellationToken cancellationToken)
        {
            // The method takes no parameters, so an empty object is sent as the body.
            return await _httpClient.Post<ShellyGetDeviceInfoResponse>("Shelly.GetDeviceInfo", new { }, cancellationToken);
        }

        /// <summary>
        /// Set relay state
        /// </summary>
        /// <remarks>
        /// Turn output on or off, set auto toggling timer (number of seconds after which the state will be toggled).
        ///
        /// </remarks>
        public async System.Threading.Tasks.Task<SwitchSetResponse> SwitchSet(int id, bool on, int? toggleAfter, System.Threading.CancellationToken cancellationToken)
        {
            var request = new SwitchSetRequest();
            request.Id = id;
            request.On = on;
            // A null toggleAfter leaves ToggleAfter unset, which gives a plain on/off switch with
            // no timer.
            if (toggleAfter != null)
                request.ToggleAfter = toggleAfter;
            return await _httpClient.Post<SwitchSetResponse>("Switch.Set", request, cancellationToken);
        }

        /// <summary>
        /// Get status of the individual component
        /// </summary>
        public async System.Threading.Tasks.Task<SwitchGetStatusResponse> SwitchGetStatus(int id, System.Threading.CancellationToken cancellationToken)
        {
            var request = new SwitchGetStatusRequest();
            request.Id = id;

            // The response carries only Id, so GetVersion relies on the call succeeding and not on
            // any switch state.
            return await _httpClient.Post<SwitchGetStatusResponse>("Switch.GetStatus", request, cancellationToken);
        }

        /// <summary>
        /// Get status of the individual component
        /// </summary>
        /// <remarks>
        /// Get the current state of digital input.
        ///
        /// </remarks>
        public async System.Threading.Tasks.Task<InputGetStatusResponse> InputGetStatus(int id, System.Threading.CancellationToken cancellationToken)
        {
            var request = new InputGetStatusRequest();
            request.Id = id;

            return await _httpClient.Post<InputGetStatusResponse>("Input.GetStatus", request, cancellationToken);
        }
    }

    public class InputGetStatusRequest
    {
        public int Id { get; set; }
    }

    public class InputGetStatusResponse
    {
        public int Id { get; set; }

        /// <summary>
        /// The input's current state, which GetInput returns unchanged.
        /// </summary>
        public bool State { get; set; }
    }

    public class ShellyGetDeviceInfoResponse
    {
        public string? Id { get; set; }

        public string? Model { get; set; }

        public string? Ver { get; set; }
    }

    public class SwitchGetStatusRequest
    {
        public int Id { get; set; }
    }

    public class SwitchGetStatusResponse
    {
        public int Id { get; set; }
    }

    public class SwitchSetRequest
    {
        public int Id { get; set; }

        public bool On { get; set; }

        /// <summary>
        /// Number of seconds after which the device toggles the output again; stays null when no
        /// timer is wanted.
        /// </summary>
        [JsonPropertyName("toggle_after")]
        public int? ToggleAfter { get; set; }
    }

    public class SwitchSetResponse
    {
        /// <summary>
        /// Output state before the set; InputOutputShelly does not read it.
        /// </summary>
        [JsonPropertyName("was_on")]
        public bool WasOn { get; set; }
    }
}
