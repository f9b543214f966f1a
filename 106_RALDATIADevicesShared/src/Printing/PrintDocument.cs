/*
 * A printable document built as a list of lines; PrintLines returns a copy of them.
 */
using System.Collections.Generic;

namespace RALDATIA.Devices.Shared.Printing;

public class PrintDocument : List<PrintLine>
{
	public PrintLine[] PrintLines => ToArray();
	
	public PrintDocument(params PrintLine[] lines)
	{
		AddRange(lines);
	}
}
