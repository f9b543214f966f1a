/*
 * One printed line built as a list of styled text pieces; Texts returns a copy of them.
 */
using System.Collections.Generic;

namespace RALDATIA.Devices.Shared.Printing;

public class PrintLine : List<PrintText>
{
	public PrintText[] Texts => ToArray();
	
	public PrintLine()
	{
		
	}
	
	public PrintLine(params PrintText[] lines)
	{
		AddRange(lines);
	}
}
