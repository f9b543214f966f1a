/*
 * Wraps one document item as a Map of native properties, keeping the owning document's handle next
 * to the item's own handle. Name, scan index and page are read and written as named properties.
 * The region goes through dedicated native calls. Every setter first checks the writeable flag.
 */
using System;
using System.Drawing;

namespace Calrefen.ID {
	public class DocItem : Map {
		/// <summary>
		/// Only the parameterless constructor sets this to true; the other two constructors leave
		/// it false, so setters on items built from existing native data hit the AccessDenied
		/// assertion.
		/// </summary>
		protected bool _writeable;
		protected IntPtr _dochandle = IntPtr.Zero;

		internal DocItem() : base() {
			_writeable = true;
		}

		internal DocItem(IntPtr dochandle, PropertyInfo info) : base(info) {
			_dochandle = dochandle;
		}

		internal DocItem(IntPtr dochandle, IntPtr handle) : base(handle, true) {
			_dochandle = dochandle;
		}

		public IntPtr DocHandle { get { return _dochandle; } }

		public string Name {
			get {
				return GetPropertyString("Name");
			}
			set {
				Helper.Assert(_writeable, Result.AccessDenied, "Item not writeable");
				SetProperty("Name", value);
			}
		}

		public int ScanIndex {
			get {
				return GetPropertyInt("ScanIndex", 0);
			}
			set {
				Helper.Assert(_writeable, Result.AccessDenied, "Item not writeable");
				SetProperty("ScanIndex", value);
			}
		}

		public DocPage Page {
			get {
				return (DocPage)GetPropertyInt("PageEnum", 0);
			}
			set {
				Helper.Assert(_writeable, Result.AccessDenied, "Item not writeable");
				SetProperty("PageEnum", (int)value);
			}
		}

		[Obsolete("DocSide is deprecated, please use Page instead.")]
		public DocSide Side { // deprecated, previous was property "PageEnum"
			get {
				return (DocSide)GetPropertyInt("SideEnum", 0);
			}
			// Writes the value under both keys, so Page also reflects a side set through this
			// obsolete setter.
			set {
				Helper.Assert(_writeable, Result.AccessDenied, "Item not writeable");
				SetProperty("PageEnum", (int)value);
				SetProperty("SideEnum", (int)value);
			}
		}

		public Rectangle Region {
			get {
				// The four values start at zero and are filled by reference in the native call;
				// Helper.Assert checks its result before the rectangle is built.
				int x = 0, y = 0, w = 0, h = 0;
				Helper.Assert(IDNativeGenerated.IDDocumentItemGetRegion(Handle, ref x, ref y, ref w, ref h));
				return new Rectangle(x, y, w, h);
			}
			set {
				Helper.Assert(_writeable, Result.AccessDenied, "Item not writeable");
				Helper.Assert(IDNativeGenerated.IDDocumentItemSetRegion(Handle, value.X, value.Y, value.Width, value.Height));
			}
		}

		public Image GetImage(LightSource light) {
			// Passes the owning document handle along with this item's handle; for items made by
			// the parameterless constructor the document handle is IntPtr.Zero.
			return Helper.IDDocumentImageGetEx(_dochandle, Handle, light);
		}
	}
}
