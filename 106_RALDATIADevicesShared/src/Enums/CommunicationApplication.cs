namespace RALDATIA.Devices.Shared.Enums;

/// <summary>
/// The program a phone device talks through.
/// </summary>
public enum CommunicationApplication
{
	None = 0,
	Sip = 1,
	MS_Teams_Client = 2
}
