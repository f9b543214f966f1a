/*
 * Runs the shared card-dispensing sequence for dispenser drivers. A subclass supplies the hardware
 * steps: querying state, moving the card to the reader, presenting it, and optionally taking it in
 * and printing. This base class puts those steps in order. CardGiveOut checks the slot, clears any
 * leftover card, dispenses, and then either finishes at once or goes through TakeCardOut, which
 * prints a stored image, presents the card and polls until it is removed or the wait times out.
 * Every state query passes through CheckDeviceState, which caches the latest dispenser and card
 * status. The periodic CheckInt also takes in a card left out too long and confirms the configured
 * RFID reader exists.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using NLog;

namespace RALDATIA.Devices.Common.Devices
{
    /// <summary>
    /// Same logic for all card dispenser devices.
    /// </summary>
    public abstract class CardDispenserDevice<T> : DeviceBase<T>, ICardDispenser where T : CardDispenserOptions, new()
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Backing field for LastStatus; in this class only CheckDeviceState writes it, after each
        /// successful state query.
        /// </summary>
        private CardDispenserStatus _lastCardDispenserStatus;
        
        public CardDispenserStatus LastStatus
        {
            get => _lastCardDispenserStatus;
            protected set => SetProperty(ref _lastCardDispenserStatus, value);
        }

        private CardDispenserCardStatus _lastCardStatus;
        
        public CardDispenserCardStatus LastCardStatus
        {
            get => _lastCardStatus;
            protected set => SetProperty(ref _lastCardStatus, value);
        }

        /// <summary>
        /// Used by CheckInt to look up the RFID reader named in the options.
        /// </summary>
        private readonly IDeviceManager _deviceManager;

        /// <summary>
        /// Image that TakeCardOut prints before presenting the card. CardGiveOut sets it and
        /// nothing here clears it afterwards, so it stays until the next CardGiveOut.
        /// </summary>
        private byte[] _printImage;

        /// <summary>
        /// Time of the last successful dispense. MinValue means none yet, so the elapsed-time test
        /// in CheckInt passes at once.
        /// </summary>
        private DateTime _lastDispenseOperation = DateTime.MinValue;
        
        protected CardDispenserDevice(IDeviceManager deviceManager)
        {
            _deviceManager = deviceManager;
        }

        protected IDeviceManager DeviceManager => _deviceManager;

        public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.CardDispenser;

        /// <summary>
        /// Fails only when the device is not initialized or Busy, when a non-availability state
        /// error occurs, or when the reader is missing. Along the way it may pull a stale card back
        /// in.
        /// </summary>
        protected override async Task<DeviceOperationResult> CheckInt()
        {
            if (State != DeviceState.Working && State != DeviceState.Busy)
            {
                return new DeviceOperationResult(false, "Device is not initialized");
            }

            var res = await CheckDeviceState();
            if (!res.IsSuccessful)
            {
                // An unreachable device still counts as a passed check that carries the message;
                // any other failure is returned unchanged.
                return res.FailReason == DeviceOperationFailReason.DeviceUnavailable
                    ? new DeviceOperationResult(true, res.Message)
                    : res;
            }

            // Skipped while Busy, because CardGiveOut sets Busy while it is moving the card
            // itself.
            if (State != DeviceState.Busy)
            {
                // With the default WaitToTakeOutSeconds of 30, a card still Dispensing or
                // WaitingForToRemove more than 40 seconds after the last dispense is taken in.
                // CanUseDevice lets a subclass veto this step.
                if (CanUseDevice() && res.Data.Item2.In(
                        CardDispenserCardStatus.Dispensing,
                        CardDispenserCardStatus.WaitingForToRemove)
                    && (DateTime.Now - _lastDispenseOperation).TotalSeconds > Options.WaitToTakeOutSeconds + 10) // +10 sec for really waiting
                {
                    this._logger.Info($"Card status '{res.Data.Item2}' wrong. Move to bin.");
                    await TryTakeCardIn();
                }
            }

            // The dispenser only passes the check if the reader named in ReaderName is registered
            // with the device manager.
            var reader = _deviceManager.FindDevice(DeviceFunctionalClass.RfidReader, Options.ReaderName);
            if (reader == null)
            {
                return new DeviceOperationResult<string>(false, "Reader device '" + Options.ReaderName + "' not found.");
            }

            return new DeviceOperationResult(true);
        }

        /// <summary>
        /// Returns success with the code from TakeCardOut's result when waitToApprove is true, or
        /// with an empty string when it is false. Any image is stored for TakeCardOut to print.
        /// </summary>
        public virtual async Task<DeviceOperationResult<string>> CardGiveOut(bool waitToApprove, byte[] printImage)
        {
            if (printImage != null && !CanPrintImage())
            {
                return new DeviceOperationResult<string>(false, "This device can not print images.");
            }
            
            _printImage = printImage;
            
            // Busy makes IsInitialized report success for the driver calls below and keeps
            // CheckInt from interfering.
            SetState(DeviceState.Busy, "Checking for card...", DeviceOperationState.CardGiveOut);

            // take card out if it was inserted manually - otherwise error.
            var checkDeviceStateRes = await CheckDeviceState();
            if (!checkDeviceStateRes.IsSuccessful)
            {
                // A failed state query ends the operation and returns the device to Working.
                SetState(DeviceState.Working, null, null);
                return new DeviceOperationResult<string>(false, checkDeviceStateRes.Message);
            }
            else if (checkDeviceStateRes.Data.Item2 == CardDispenserCardStatus.ReadyToTakeOut)
            {
                // A card already waiting in the take-out position is presented first. The image is
                // cleared around that call so the old card is not printed, then restored for the
                // new card.
                SetState(DeviceState.Busy, "Take card out before new card procedure...",
                    DeviceOperationState.CardGiveOut);
                _printImage = null;
                var takeCardOutRes = await TakeCardOut();
                _printImage = printImage;
                if (!takeCardOutRes.IsSuccessful)
                {
                    return new DeviceOperationResult<string>(false, takeCardOutRes.Message);
                }
            }
            else if (checkDeviceStateRes.Data.Item2 != CardDispenserCardStatus.NoCard)
            {
                // Any other status but NoCard means a card is somewhere inside. The calling thread
                // blocks for one second before the card is taken in.
                Thread.Sleep(1000); // wait card drops down
                SetState(DeviceState.Busy, "Taking card in...", DeviceOperationState.CardGiveOut);
                var takeCardInRes = await TakeCardIn();
                if (!takeCardInRes.IsSuccessful)
                {
                    return new DeviceOperationResult<string>(false, takeCardInRes.Message);
                }
            }

            // By default this waits 100 ms and repositions the next card to the reader.
            var dispenseRes = await CardGiveOutImplementation();
            if (!dispenseRes.IsSuccessful)
            {
                SetState(DeviceState.Busy, "Dispense error. Take card in...", DeviceOperationState.CardGiveOut);
                // TryTakeCardIn swallows its own exceptions, so the dispense error is what the
                // caller sees.
                await TryTakeCardIn();

                return new DeviceOperationResult<string>(false, "Dispense error. Message: " + dispenseRes.Message);
            }
            else
            {
                // CheckInt measures its stale-card timeout from this timestamp.
                _lastDispenseOperation = DateTime.Now;
            }

            if (waitToApprove)
            {
                // The approval path presents the card and waits for the customer to take it before
                // returning.
                var res = await TakeCardOut();
                if (!res.IsSuccessful)
                {
                    return new DeviceOperationResult<string>(false, res.Message);
                }
                else
                {
                    return new DeviceOperationResult<string>(res.Code, true);
                }
            }
            else
            {
                // Without approval, completion is raised and the state returns to Working right
                // after dispensing. The card stays wherever CardGiveOutImplementation left it.
                RaiseCompleted(this.OperationState, string.Empty, new DeviceOperationResult<string>(string.Empty, true));
                SetState(DeviceState.Working, null, DeviceOperationState.Undefined);

                return new DeviceOperationResult<string>(string.Empty, true);
            }
        }

        /// <summary>
        /// Returns the implementation's result, but logs "taken IN" and sets Working whether or not
        /// that result succeeded.
        /// </summary>
        public async Task<DeviceOperationResult> TakeCardIn()
        {
            var res = await TakeCardInImplementation();
            this._logger.Info("Card was taken IN.");
            
            SetState(DeviceState.Working, null, null);
            
            return res;
        }

        /// <summary>
        /// Prints the stored image if there is one, presents the card, then waits for removal. A
        /// print or presentation failure tries to take the card back in and fails the call.
        /// </summary>
        public virtual async Task<DeviceOperationResult> TakeCardOut()
        {
            if (_printImage != null)
            {
                var printResult = await PrintImage(_printImage);
                if (!printResult.IsSuccessful)
                {
                    _logger.Error("Error print image. Message: " + printResult.Message);
                    await TryTakeCardIn();
                    return new DeviceOperationResult(false, "Error print image. Message: " + printResult.Message);
                }
            }

            var res = await TakeCardOutImplementation();
            if (!res.IsSuccessful)
            {
                _logger.Error("Error take card out. Message: " + res.Message);
                await TryTakeCardIn();
                return new DeviceOperationResult(false, res.Message);
            }

            _logger.Info("Moved card to take place. Wait to take out.");
            var waitToTakeOut = await WaitToTakeOut();
            // The state returns to Working whether the wait succeeded or timed out.
            SetState(DeviceState.Working, null, null);
            if (!waitToTakeOut.IsSuccessful)
            {
                return new DeviceOperationResult(false, "Error waiting to take out. Message: " + waitToTakeOut.Message);
            }

            _logger.Info("Card was taken OUT.");
            return new DeviceOperationResult(true);
        }

        /// <summary>
        /// By default nothing is moved and success is reported; drivers that can take cards in
        /// override this.
        /// </summary>
        public virtual Task<DeviceOperationResult> TakeCardInImplementation()
        {
            return Task.FromResult(new DeviceOperationResult(true));
        }

        /// <summary>
        /// Turns an exception from TakeCardIn into a failed result, so error paths can call it
        /// without losing their own error.
        /// </summary>
        private async Task<DeviceOperationResult> TryTakeCardIn()
        {
            try
            {
                return await TakeCardIn();
            }
            catch (Exception e)
            {
                var message = "Error take card in. Message: " + e.Message;
                _logger.Error(e, message);
                return new DeviceOperationResult(false, message);
            }
        }
        /// <summary>
        /// Dispensing brings the next card to the reader; devices with their own dispense step
        /// override this.
        /// </summary>
        protected virtual Task<DeviceOperationResult> CardGiveOutImplementation() => RepositionCardToReadWithDelay();

        protected abstract Task<DeviceOperationResult> TakeCardOutImplementation();

        /// <summary>
        /// Polls the card status while it is WaitingForToRemove. Any other status, including one
        /// seen on the first query, ends the wait with success. For example, with 30 s and a 300 ms
        /// interval it makes about 100 polls; past 30 s it takes the card in and fails.
        /// </summary>
        private async Task<DeviceOperationResult<string>> WaitToTakeOut()
        {
            var startWait = DateTime.Now;

            var deviceState = await CheckDeviceState();
            if (!deviceState.IsSuccessful) return new DeviceOperationResult<string>(false, "Get device state error.");

            while (deviceState.Data.Item2 == CardDispenserCardStatus.WaitingForToRemove)
            {
                if ((DateTime.Now - startWait).TotalSeconds > Options.WaitToTakeOutSeconds)
                {
                    this._logger.Info("Timeout of waiting.");
                    await this.TryTakeCardIn();
                    return new DeviceOperationResult<string>(false, "Timeout of waiting.");
                }
                // The interval is clamped to at least 50 ms; for example, a configured 0 becomes
                // 50.
                await Task.Delay(Math.Max(Options.WaitToTakeOutPollIntervalMs, 50));

                deviceState = await CheckDeviceState();
                if (!deviceState.IsSuccessful)
                    return new DeviceOperationResult<string>(false, "Get device state error.");
            }

            return new DeviceOperationResult<string>(string.Empty, true);
        }
        
        /// <summary>
        /// By default printing always fails with this message.
        /// </summary>
        protected virtual Task<DeviceOperationResult> PrintImage(byte[] image)
        {
            return Task.FromResult(new DeviceOperationResult(false, "This device can not print images."));
        }

        protected abstract Task<DeviceOperationResult<(CardDispenserStatus, CardDispenserCardStatus)>> CheckDeviceStateImplementation();
        
        /// <summary>
        /// Consulted only by CheckInt before it takes in a stale card; returning false disables
        /// that step.
        /// </summary>
        protected virtual bool CanUseDevice()
        {
            return true;
        }

        protected abstract Task<DeviceOperationResult> RepositionCardToRead();

        /// <summary>
        /// Waits 100 ms before the driver repositions the card.
        /// </summary>
        private async Task<DeviceOperationResult> RepositionCardToReadWithDelay()
        {
            await Task.Delay(100);
            return await RepositionCardToRead();
        }

        /// <summary>
        /// On success it updates LastStatus and LastCardStatus and returns them as a pair. On
        /// failure it returns a default pair but keeps the code and fail reason, which CheckInt
        /// inspects for DeviceUnavailable.
        /// </summary>
        private async Task<DeviceOperationResult<(CardDispenserStatus, CardDispenserCardStatus)>> CheckDeviceState()
        {
            var res = await this.CheckDeviceStateImplementation();
            if (res.IsSuccessful)
            {
                this.LastStatus = res.Data.Item1;
                this.LastCardStatus = res.Data.Item2;

                return new DeviceOperationResult<(CardDispenserStatus, CardDispenserCardStatus)>(
                    (LastStatus, LastCardStatus), 
                    true);
            }

            return new DeviceOperationResult<(CardDispenserStatus, CardDispenserCardStatus)>(
                default,
                false,
                "Error check device state. Message: " + res.Message,
                res.Code,
                res.FailReason);
        }

        // This class sets Busy while a card is given out; the dispenser is still initialized for
        // the state checks and card moves its driver makes then.
        protected override DeviceOperationResult IsInitialized() =>
            State == DeviceState.Busy ? new DeviceOperationResult(true) : base.IsInitialized();
    }
}
