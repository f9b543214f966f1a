namespace RALDATIA.Devices.Shared.Enums;

/// <summary>
/// States and statuses in which a card dispenser can be picked for a card operation.
/// </summary>
public static class CardDispenserConstants
{
	/// <summary>
	/// A card can be dropped while the dispenser works or is still busy with the card it gave out.
	/// </summary>
	public static DeviceState[] CardDropAvailableStates => [DeviceState.Initialized, DeviceState.Busy];

	public static DeviceState[] CardMoveToFrontAvailableStates => [DeviceState.Initialized];

	public static CardDispenserStatus[] CardOperationAvailableTDeviceStatuses =>
	[
		CardDispenserStatus.Ok,
		CardDispenserStatus.HopperAlmostEmpty,
		CardDispenserStatus.WarningCleaningRequired
	];

	/// <summary>
	/// Card positions the dispenser reports while it can still monitor the card.
	/// </summary>
	public static CardDispenserCardStatus[] CardPresenceWithMonitoringStatuses =>
	[
		CardDispenserCardStatus.Ready,
		CardDispenserCardStatus.ReadingPosition,
		CardDispenserCardStatus.TakeOutPosition
	];
}
