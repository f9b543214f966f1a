/*
 * Reads the perform type and field count from a native property map; both default to zero when
 * absent.
 */
using System;

namespace Calrefen.ID {
	public class PerformTypeFinishedInfo : Map {

		internal PerformTypeFinishedInfo(IntPtr handle)
			: base(handle, true) {
		}

		public PerformType PerformType {
			get { return (PerformType)(uint)GetPropertyInt("PerformType", 0); }
		}

		public int FieldCount {
			get { return GetPropertyInt("FieldCount", 0); }
		}
	}
}
