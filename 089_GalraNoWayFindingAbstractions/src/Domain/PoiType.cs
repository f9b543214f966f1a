namespace GalraNo.WayFinding.Domain.Shared
{
	/// <summary>
	/// Kind of a point of interest on a floor.
	/// </summary>
	public enum PoiType
	{
		Room,
		Facility,
		Entrance
	}
}
