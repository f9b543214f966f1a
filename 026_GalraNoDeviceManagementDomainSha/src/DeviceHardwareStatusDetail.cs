/*
 * Detail codes for hardware status, grouped in bands: general 0 to 2, cleaning from 50, printer
 * from 100, card dispenser from 200.
 */
namespace GalraNo.DeviceManagement.Domain.Shared.Enums
{
    public enum DeviceHardwareStatusDetail
    {
        // General 
        DeviceInitializationError = 1,
        CheckDeviceError = 2,

        // Cleaning
        WarningCleaningRequired = 50,
        ErrorCleaningRequired = 51,

        // Printer
        PrinterPaperNearEnd = 100,
        PrinterPaperEnd = 101,
        PrinterPaperJam = 102,

        // Card Dispenser
        CardDispenserFail = 200,
        CardDispenserJammed=201,
        CardDispenserRecycleBinFull = 202,
        CardDispenserHopperEmpty = 203,
        CardDispenserHopperAlmostEmpty = 204,

        /// <summary>
        /// Broken card and cards held in the presenter or escrow stay in the 200 card dispenser
        /// band.
        /// </summary>
        CardDispenserBrokenCard = 205,
        CardDispenserCardInPresenter = 206,
        CardDispenserCardInEscrow = 207,
        // General: no detail known
        Unknown = 0,

        // Names the agent uses for the same details.
        UnknownError = CheckDeviceError,
        /// <summary>
        /// Each alias below has the same number as its target, so parsing either name gives one
        /// value, while turning a value back into a name may return either spelling.
        /// </summary>
        InitializationFailure = DeviceInitializationError,
        PaperLow = PrinterPaperNearEnd,
        PaperEmpty = PrinterPaperEnd,
        PaperJam = PrinterPaperJam,
        CardDispencerHardwareError = CardDispenserFail,
        CardDispencerJammed = CardDispenserJammed,
        CardDispencerEmpty = CardDispenserHopperEmpty,
        CardDispencerEmptyLow = CardDispenserHopperAlmostEmpty,
        CardDispencerBrokenCard = CardDispenserBrokenCard,
        CardDispencerCardInPresenter = CardDispenserCardInPresenter,
        CardDispencerCardInEscrow = CardDispenserCardInEscrow,

    }
}
