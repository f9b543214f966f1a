using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System.Collections.Generic;

namespace RALDATIA.Services.Implementations
{
    public partial class HeartBeatService
    {
        /// <summary>
        /// Like the printer and collector checks: a working dispenser is Ok and adds nothing; an
        /// almost empty hopper or a cleaning advice is a Warning, an unknown status is Unknown, and
        /// every other status is an Error. Each problem adds its description and its mapped detail.
        /// </summary>
        private DeviceHardwareStatus GetCardDispenserStatus(ICardDispenser dispenser, List<DeviceHardwareStatusDetail> statusDetails, List<string> descriptions)
        {
            var status = dispenser.LastStatus;

            if (status is CardDispenserStatus.Ok or CardDispenserStatus.Busy or CardDispenserStatus.CardInGuaranty)
            {
                return DeviceHardwareStatus.Ok;
            }

            descriptions.Add(status.GetDescription());
            statusDetails.Add(MapCardDispenserStatus(status));

            return status switch
            {
                CardDispenserStatus.HopperAlmostEmpty or CardDispenserStatus.WarningCleaningRequired => DeviceHardwareStatus.Warning,
                CardDispenserStatus.Unknown => DeviceHardwareStatus.Unknown,
                _ => DeviceHardwareStatus.Error
            };
        }
    }
}
