/*
 * Emulates a lock controller without hardware: the health check and lock check always succeed,
 * while Lock and UnLock log a trace, set the simulated door reading for the port, and then defer
 * to the LockDevice base implementation. The timed UnLock overload reuses UnLock and schedules a
 * later Lock after a delay.
 */
using System.Threading.Tasks;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using NLog;
using PubSub;

namespace RALDATIA.Locks.Emulator
{
    public class LockEmulator : LockDevice<Options>
    {
        public override string ManufacturerName => "Emulator";
        public override string ModelName => "Lock";
        protected override int PortsCount => 99;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public LockEmulator(ISubscriber subscriber) : base(subscriber)
        {
        }

        /// <summary>
        /// Reports the device healthy without doing any I/O.
        /// </summary>
        protected override Task<DeviceOperationResult> CheckInt()
        {
            return Task.FromResult(new DeviceOperationResult(true, null, null, default(DeviceOperationFailReason)));
        }

        /// <summary>
        /// Every port number gets a successful result, with no range check here.
        /// </summary>
        public override Task<DeviceOperationResult> CheckLock(int portNumber)
        {
            return Task.FromResult(new DeviceOperationResult(true, null, null, default(DeviceOperationFailReason)));
        }

        public override async Task<DeviceOperationResult> Lock(int number)
        {
            _logger.Trace($"Lock. Port: {number}");
            // The door reading is set before base.Lock is called, so it is already in place when
            // the base logic runs.
            SetReadDoorClosed(number, true);
            return await base.Lock(number);
        }

        public override async Task<DeviceOperationResult> UnLock(int number)
        {
            _logger.Trace($"Unlock. Port: {number}");
            SetReadDoorClosed(number, false);
            return await base.UnLock(number);
        }

        public override async Task<DeviceOperationResult> UnLock(int number, int autoLockTime)
        {
            // A failed unlock is returned unchanged, and no relock is scheduled.
            var res = await UnLock(number);
            if (!res.IsSuccessful) return res;
            // This is not awaited, so success is returned at once; after autoLockTime milliseconds
            // (for example 5000, about 5 s), Lock runs on the same port.
            Task.Delay(autoLockTime).ContinueWith(async x => await Lock(number));
            return new DeviceOperationResult(true, null, null, default(DeviceOperationFailReason));
        }
    }
}
