/*
 * Adapts the client to the device framework: every operation opens its own connection, sends one
 * command and disposes the connection when the method exits. Terminal failures are returned as
 * unsuccessful results carrying the parser's message rather than thrown.
 */
using System.Threading.Tasks;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.WeighingTerminals.DD1010.Parsers;

namespace RALDATIA.WeighingTerminals.DD1010
{
    public class WeighingTerminalDd1010: WeighingTerminalDevice<Options>
    {
        public override string ManufacturerName { get; } = "Bilanciai";
        public override string ModelName { get; } = "DD1010 FLYNET";

        protected override async Task<DeviceOperationResult> CheckInt()
        {
            await using var diadeClient = new DiadeClient(Options.IpAddress, Options.IpPort);
            var res = await diadeClient.GetStatus();
            if (!res)
            {
                return new DeviceOperationResult(false, "Error get status.");
            }

            return new DeviceOperationResult(true);
        }

        protected override async Task<DeviceOperationResult<long>> GetWeighImplementation()
        {
            await using var diadeClient = new DiadeClient(Options.IpAddress, Options.IpPort);
            var res = await diadeClient.GetWeigh();
            if (res.Status != XbStatus.Ok)
            {
                return new DeviceOperationResult<long>(false, res.ErrorMessage);
            }

            // The parsed integer is multiplied by 1000 before being returned; the unit from the
            // reply is not checked.
            return new DeviceOperationResult<long>(res.Weigh * 1000, true);
        }

        protected override async Task<DeviceOperationResult<Devices.Shared.Models.StableWeight>>GetStableWeighImplementation()
        {
            await using var diadeClient = new DiadeClient(Options.IpAddress, Options.IpPort);
            var res = await diadeClient.GetRegisteredWeigh();
            if (res.Status != MpStatus.Ok)
            {
                return new DeviceOperationResult<Devices.Shared.Models.StableWeight>(false, res.ErrorMessage);
            }

            // Only the weight, scaled by 1000, and the number left after splitting are passed on;
            // tare, timestamp and the extra leading digits are dropped.
            return new DeviceOperationResult<Devices.Shared.Models.StableWeight>(new Devices.Shared.Models.StableWeight{ Weight=res.Weigh*1000, AlibiNumber= res.Number}, true);
        }
    }
}
