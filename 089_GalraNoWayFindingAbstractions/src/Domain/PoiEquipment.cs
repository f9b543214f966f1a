namespace GalraNo.WayFinding.Domain.Shared
{
	/// <summary>
	/// Equipment found at a point of interest.
	/// </summary>
	public enum PoiEquipment
	{
		Projector,
		Screen,
		Whiteboard,
		VideoConference
	}
}
