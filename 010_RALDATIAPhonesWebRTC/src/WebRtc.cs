/*
 * Defines a phone device typed on Options that reports fixed manufacturer and model names and the
 * Sip communication application.
 */
using System.Threading.Tasks;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared;
using PubSub;

namespace RALDATIA.Phones.WebRTC
{
    public class WebRtc : Phone<Options>
    {
        public override string ManufacturerName => "RALDATIA";
        public override string ModelName => "WebRTC";
        public override CommunicationApplication CommunicationApplication => CommunicationApplication.Sip;

        public WebRtc(IPublisher publisher): base(publisher)
        {
        }

        /// <summary>
        /// Returns an already-completed successful result without checking anything, so the check
        /// passes whatever the options hold.
        /// </summary>
        protected override Task<DeviceOperationResult> CheckInt()
        {
            return Task.FromResult(new DeviceOperationResult(true));
        }
    }
}
