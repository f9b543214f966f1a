/*
 * Event data carrying one frame as a MemoryStream.
 */
using System.IO;

namespace RALDATIA.Devices.Shared.Interfaces;

public class NewFrameEventArgs : EventArgs
{
	public NewFrameEventArgs(MemoryStream frame)
	{
		Frame = frame;
	}
	
	public MemoryStream Frame { get; }
}
