/*
 * Exposes a phone device over HTTP: placing voice or video calls, hanging up, resetting, showing
 * or hiding the video window, reporting configuration and passing DTMF input to the phone. Each
 * action looks up the phone by an optional instance name. Device operations turn an unsuccessful
 * result into a DeviceOperationException, and Call and VideoCall return true only after that check
 * passes.
 */
using System.Drawing;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Agent.Exceptions;
using RALDATIA.Devices.Shared.Extensions;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PhonesController(IDeviceManager deviceManager) : ControllerBase
    {
        private readonly IDeviceManager _deviceManager = deviceManager;

        [HttpGet("Call")]
        public bool Call(string number, string instanceName = null)
        {
            var phone = _deviceManager.GetPhone(instanceName);
            var res = phone.Call(number);
            DeviceOperationException.ThrowIfNotSuccessful(res);
            return true;
        }

        [HttpGet("VideoCall")]
        public bool VideoCall(string number, int x, int y, int width, int height, string instanceName = null)
        {
            // Only the video call rejects an empty number before it reaches the device; Call
            // passes the number through as given.
            if (string.IsNullOrEmpty(number))
            {
                throw new ControllerArgumentNullException(nameof(number));
            }

            var phone = _deviceManager.GetPhone(instanceName);
            // The four query integers form the rectangle handed to the phone with the call. For
            // example, x=10, y=20, width=640, height=480 gives a 640×480 rectangle with its
            // top-left corner at (10, 20).
            var res = phone.VideoCall(number, new Rectangle(x, y, width, height));
            DeviceOperationException.ThrowIfNotSuccessful(res);
            return true;
        }

        [HttpGet("Hangup")]
        public void Hangup(string instanceName = null)
        {
            var phone = _deviceManager.GetPhone(instanceName);
            var res = phone.Hangup();
            DeviceOperationException.ThrowIfNotSuccessful(res);
        }

        [HttpPost("Reset")]
        public void Reset(string instanceName = null)
        {
            var phone = _deviceManager.GetPhone(instanceName);
            var res = phone.Reset();
            DeviceOperationException.ThrowIfNotSuccessful(res);
        }

        [HttpGet("configuration")]
        public object GetOptions(string instanceName = null)
        {
            var phone = _deviceManager.GetPhone(instanceName);
            return phone.Options;
        }

        [HttpGet("configuration/v2")]
        public PhoneConfigurationDto GetConfiguration(string instanceName = null, CommunicationApplication? communicationApplication = null)
        {
            // The phone is looked up by application only when an application is given and the
            // instance name is empty. For example, instanceName=null with an application value
            // selects by application, while any non-empty instanceName wins even when an
            // application is also supplied.
            var phone = !communicationApplication.HasValue || !string.IsNullOrEmpty(instanceName)
                ? _deviceManager.GetPhone(instanceName)
                : _deviceManager.GetPhone(communicationApplication.Value);
            return new PhoneConfigurationDto
            {
                InstanceName = phone.InstanceName,
                CommunicationApplication = phone.CommunicationApplication,
                Options = phone.Options
            };
        }

        [HttpPost("dtmf-received")]
        public void DtmfReceived([FromBody] DtmfReceivedDto data, string instanceName = null)
        {
            var phone = _deviceManager.GetPhone(instanceName);
            // Empty values are ignored and end the request quietly rather than raising an error.
            if (string.IsNullOrEmpty(data.Value))
            {
                return;
            }

            // Only values that parse as a byte reach the phone: "49" is passed on as 49, while
            // "300" or non-numeric text is dropped without any error.
            if (byte.TryParse(data.Value, out var asciiCode))
            {
                phone.DtmfEventReceived(asciiCode);
            }
        }

        [HttpPost("HideVideoFrame")]
        public void HideVideoFrame(string instanceName = null)
        {
            var phone = _deviceManager.GetPhone(instanceName);

            DeviceOperationException.ThrowIfNotSuccessful(phone.HideVideoWindow());
        }

        [HttpPost("ShowVideoFrame")]
        public void ShowVideoFrame(string instanceName = null)
        {
            var phone = _deviceManager.GetPhone(instanceName);

            DeviceOperationException.ThrowIfNotSuccessful(phone.ShowVideoWindow());
        }
    }
}
