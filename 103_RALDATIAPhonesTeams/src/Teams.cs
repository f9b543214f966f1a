/*
 * Defines a phone device configured by Options, reporting fixed manufacturer and model names and
 * the Teams client as its communication application.
 */
using System.Threading.Tasks;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using PubSub;

namespace RALDATIA.Phones.Teams
{
    public class Teams : Phone<Options>
    {
        public Teams(IPublisher publisher) : base(publisher)
        {
        }

        public override string ManufacturerName => "RALDATIA";

        public override string ModelName => "Teams";

        public override CommunicationApplication CommunicationApplication => CommunicationApplication.MS_Teams_Client;

        /// <summary>
        /// CheckInt always reports success without doing any work, so this check never fails.
        /// </summary>
        protected override Task<DeviceOperationResult> CheckInt()
        {
            return Task.FromResult(new DeviceOperationResult(true));
        }
    }
}
