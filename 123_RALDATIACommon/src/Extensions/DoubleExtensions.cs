namespace RALDATIA.Common.Extensions;

public static class DoubleExtensions
{
	/// <summary>
	/// Equal within the tolerance; two missing values are equal, one missing value is not.
	/// </summary>
	public static bool IsEqual(this double? value, double? other, double tolerance)
	{
		if (value == null || other == null)
			return value == null && other == null;
		return Math.Abs(value.Value - other.Value) <= tolerance;
	}
}
