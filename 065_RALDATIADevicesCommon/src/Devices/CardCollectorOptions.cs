/*
 * Holds the card collector settings, read from XML attributes of an Options element. Times are in
 * milliseconds unless named Seconds, and the device raises several of them to fixed minimums.
 */
using System.Xml.Serialization;

namespace RALDATIA.Devices.Common.Devices;

[XmlRoot("Options")]
public class CardCollectorOptions
{
	[XmlAttribute]
	public string ReaderName { get; set; }
	[XmlAttribute]
	public int WaitReaderSeconds { get; set; } = 5;
	[XmlAttribute]
	public bool StartEnabled { get; set; } = false;
	/// <summary>
	/// Time the host has after CardInserted to call TakeCardIn or TakeCardOut before the device
	/// ejects the card.
	/// </summary>
	[XmlAttribute]
	public int WaitForCardDecisionMs { get; set; } = 30000;
	[XmlAttribute]
	public int ForceTakeCardOutMs { get; set; } = 30000;
	[XmlAttribute]
	public int CheckCardPresentIntervalMs { get; set; } = 500;
	[XmlAttribute]
	public int CheckCardPresentErrorDelayMs { get; set; } = 2000;
	[XmlAttribute]
	public int CheckCardPresentMaxErrorDelayMs { get; set; } = 15000;
	[XmlAttribute]
	public int RepositionCardIntervalMs { get; set; } = 500;
	[XmlAttribute]
	public int PrepareReaderRetryMs { get; set; } = 2000;
	[XmlAttribute]
	public int ReleaseWaitMs { get; set; } = 2000;
}
