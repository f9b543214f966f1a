namespace GalraNo.WayFinding.Domain.Shared
{
	/// <summary>
	/// How PoiPropertiesDto.Positions are drawn: one point, a circle (with Radius) or a polygon.
	/// </summary>
	public enum PoiShapeType
	{
		Point,
		Circle,
		Polygon
	}
}
