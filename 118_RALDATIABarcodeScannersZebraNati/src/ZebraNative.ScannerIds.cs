using System;
using System.Linq;

namespace RALDATIA.BarcodeScanners.ZebraNative;

public partial class ZebraNative
{
	/// <summary>
	/// The IDs of the attached scanners, comma-separated, as a command argument.
	/// </summary>
	private string GetDevices ()
	{
		var arrids = new int[MAX_NUM_DEVICES];
		_coreScanner.GetScanners (out short numberOfScanners, arrids, out _, out _);

		return string.Join (",", arrids.Take (Math.Max ((int)numberOfScanners, 0)));
	}
}
