/*
 * Immutable piece of printable text with its formatting flags, all set once in the constructor,
 * where every flag defaults to off and AlignRight defaults to null.
 */
namespace RALDATIA.Devices.Shared.Printing;

public class PrintText
{
	public string? Text { get; }
	
	public bool Bold { get; }
	
	public bool DoubleHeight { get; }
	
	public bool DoubleWidth { get; }
	
	public bool Center { get; }
	
	public int? AlignRight { get; }

	public PrintText(string? text, bool bold = false, bool doubleHeight = false, bool doubleWidth = false, bool center = false, int? alignRight = null)
	{
		Text = text;
		Bold = bold;
		DoubleHeight = doubleHeight;
		DoubleWidth = doubleWidth;
		Center = center;
		AlignRight = alignRight;
	}
}
