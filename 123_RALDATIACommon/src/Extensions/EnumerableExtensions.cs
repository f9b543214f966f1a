using System.Collections.Generic;
using System.Linq;

namespace RALDATIA.Common.Extensions;

public static class EnumerableExtensions
{
	/// <summary>
	/// An empty sequence in place of null.
	/// </summary>
	public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> items)
	{
		return items ?? Enumerable.Empty<T>();
	}

	/// <summary>
	/// An empty collection in place of null.
	/// </summary>
	public static ICollection<T> EmptyIfNull<T>(this ICollection<T> items)
	{
		return items ?? new T[0];
	}
}
