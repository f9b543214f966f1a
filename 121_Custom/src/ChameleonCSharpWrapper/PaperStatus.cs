using Custom.ChameleonCSharpWrapperE.Internal;
using System;
using System.Runtime.CompilerServices;

namespace ChameleonCSharpWrapper
{
	/// <summary>
	/// Status of paper
	/// </summary>
	public enum CHPaperStatus : UInt64
	{
		/// <summary>
		/// The UInt64 base type matches the native value's width.
		/// </summary>
		NOTPRESENT = 0,
		PRESENT = 1
	};

	/// <summary>
	/// Scan mode of reader
	/// </summary>
	public enum CHScanMode : UInt64
	{
		NOSCAN = 0,
		SCAN = 1
	};


	/// <summary>
	/// Paper move mode of reader
	/// </summary>
	public enum CHMoveMode : UInt64
	{
		NOMOVE = 0,
		EJECT = 1,
		RETRACT = 2,
		WAIT = 3,
		/// <summary>
		/// NUM is a count of modes, not a mode itself.
		/// </summary>
		NUM = 4
	};
}
