using System;

namespace Calrefen.ID {
	public class CustomInfoBase : Map {

		/// <summary>
		/// The handle is passed to Map with true, and the sender handle is kept alongside it.
		/// </summary>
		internal CustomInfoBase(IntPtr sender, IntPtr handle)
			: base(handle, true) {
			Sender = sender;
		}

		/// <summary>
		/// Used to identify the document or session in a customerror etc.
		/// </summary>
		public IntPtr Sender { get; private set; }
	}
}
