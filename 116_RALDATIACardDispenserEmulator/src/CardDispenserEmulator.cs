/*
 * Simulates a card dispenser without hardware. A status check reports a state chosen from two
 * settable cleaning flags, together with an empty card slot. Dispensing waits for a configured
 * delay and then returns the configured card number. Take-in and take-out calls only log and
 * report success. Settings come from Options through the base device class.
 */
using System;
using System.Threading.Tasks;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using NLog;

namespace RALDATIA.CardDispenser.Emulator;

public class CardDispenserEmulator : CardDispenserDevice<Options>, ICardDispenserEmulator
{
    public override string ManufacturerName => "Emulator";

    public override string ModelName => "Card Dispenser";

    /// <summary>
    /// Set from outside; CheckInt reads it together with CleaningError to choose the reported
    /// status.
    /// </summary>
    public bool CleaningWarning { get; set; }

    public bool CleaningError { get; set; }

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public CardDispenserEmulator(IDeviceManager deviceManager) : base(deviceManager)
    {
    }

    protected override Task<DeviceOperationResult> CheckInt()
    {
        // An error outranks a warning: with both flags set the status is OK_CleaningError, and
        // with neither flag set it is OK.
        LastStatus = CleaningError ? CardDispenserStatus.OK_CleaningError :
            CleaningWarning ? CardDispenserStatus.OK_CleaningNeeded :
                CardDispenserStatus.OK;

        // This check always reports that no card is inside the device.
        LastCardStatus = CardDispenserCardStatus.NoneInDevice;

        return Task.FromResult(new DeviceOperationResult(true));
    }

    public override async Task<DeviceOperationResult<string>> CardGiveOut(bool waitToApprove, byte[]? printImage)
    {
        var cardId = Options.CardNumber;

        _logger.Info("Card give out: " + cardId);

        if (waitToApprove)
        {
            _logger.Info("Wait for approve");
        }

        _logger.Info($"Delay {Options.DelayToTakeOutSeconds}s to take card by user.");

        // Stands in for the user taking the card; with the default of 5 seconds, each give-out
        // completes about 5 seconds after it starts.
        await Task.Delay(TimeSpan.FromSeconds(Options.DelayToTakeOutSeconds));

        return new DeviceOperationResult<string>(cardId, true);
    }

    public override Task<DeviceOperationResult> TakeCardInImplementation()
    {
        _logger.Info("Take card IN");
        return Task.FromResult(new DeviceOperationResult(true));
    }

    public override Task<DeviceOperationResult> TakeCardOut()
    {
        _logger.Info("Take card OUT");
        return Task.FromResult(new DeviceOperationResult(true));
    }

    protected override Task<DeviceOperationResult> TakeCardOutImplementation()
    {
        throw new NotImplementedException();
    }

    protected override Task<DeviceOperationResult> RepositionCardToRead()
    {
        throw new NotImplementedException();
    }

    protected override Task<DeviceOperationResult<(CardDispenserStatus, CardDispenserCardStatus)>> CheckDeviceStateImplementation()
    {
        throw new NotImplementedException();
    }
}
