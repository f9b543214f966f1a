namespace RALDATIA.Common.Extensions;

public static class InExtensions
{
	/// <summary>
	/// True when the item equals one of the given items.
	/// </summary>
	public static bool In<T>(this T item, params T[] items)
	{
		return items != null && items.Contains(item);
	}
}
