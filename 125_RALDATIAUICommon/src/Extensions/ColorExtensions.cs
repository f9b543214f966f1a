using System.Windows.Media;

namespace RALDATIA.Common.Extensions;

public static class ColorExtensions
{
	/// <summary>
	/// Parses a WPF colour string such as "#FF8800", "#80FF8800" or "Red".
	/// </summary>
	public static Color ToColor(this string color)
	{
		return (Color)ColorConverter.ConvertFromString(color);
	}
}
