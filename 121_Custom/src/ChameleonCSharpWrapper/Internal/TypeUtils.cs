/*
 * Helpers that place managed values into unmanaged memory for native calls and read them back.
 * Each wrapper class allocates with AllocHGlobal and frees in its finalizer, so callers must keep
 * the wrapper alive, for example with GC.KeepAlive, for as long as native code uses DataPtr. The
 * struct wrappers also hold a separate data buffer whose pointer and size are written into the
 * struct before it is marshalled.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

using Custom.ChameleonCSharpWrapperE.Native;

namespace ChameleonCSharpWrapper.Internal;

static class TypeUtils
{
	internal static String PointerToString(nint stringPointer, UInt64 stringSize)
	{
		// Exactly stringSize bytes are copied, so the source buffer must be at least stringSize
		// bytes; trailing NULs are trimmed after decoding.
		var ansiBytes = new byte[stringSize];

		Marshal.Copy(stringPointer, ansiBytes, 0, ansiBytes.Length);

		// For example, the bytes 'a','b',0,0 decode to "ab".
		return Encoding.UTF8.GetString(ansiBytes).TrimEnd('\0');
	}

	/// <summary>
	/// The value is first marshalled into a temporary block, then exactly TSize bytes are copied to
	/// target, so target must hold at least that many bytes.
	/// </summary>
	internal static void CopyTToPointer<T>(nint target, T value)
	{
		var sourcePtr = new TPointer<T>(value);
		ChameleonNative.CopyMemory(target, sourcePtr.DataPtr, (UInt32)TPointer<T>.TSize);
		GC.KeepAlive(sourcePtr);
	}

	internal class StringPointer
	{
		/// <summary>
		/// This one value is both the capacity given to native code and the number of bytes read
		/// back in AsManagedString.
		/// </summary>
		public UInt64 Length { get; private set; }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private nint _dataPtr;

		public nint DataPtr
		{
			get => _dataPtr;
			private set => _dataPtr = value;
		}

		public String AsManagedString() => PointerToString(DataPtr, Length);

		~StringPointer()
		{
			Marshal.FreeHGlobal(DataPtr);
		}
	}

	/// <summary>
	/// The managed copy of the struct keeps the image buffer pointer so the finalizer can free that
	/// buffer as well as the struct block.
	/// </summary>
	internal class ImageFromScannerStructPointer
	{
		public nint DataPtr { get; private set; } = IntPtr.Zero;
		private ImageFromScannerStruct imageFromScannerStruct;

		public ImageFromScannerStructPointer(int imageSize)
		{
			imageFromScannerStruct = new ImageFromScannerStruct();
			// The image buffer is allocated and zeroed only for a positive size. Otherwise the
			// struct is marshalled with its default buffer fields.
			if (imageSize > 0)
			{
				imageFromScannerStruct.dwImageBufferSize = (uint)imageSize;
				imageFromScannerStruct.bytImageBuffer = Marshal.AllocHGlobal(imageSize);
				ChameleonNative.RtlZeroMemory(imageFromScannerStruct.bytImageBuffer, imageSize);
			}

			DataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImageFromScannerStruct)));
			Marshal.StructureToPtr(imageFromScannerStruct, DataPtr, true);
		}

		public ImageFromScannerStruct AsManaged() => (ImageFromScannerStruct)Marshal.PtrToStructure(DataPtr, typeof(ImageFromScannerStruct));

		~ImageFromScannerStructPointer()
		{
			Marshal.FreeHGlobal(imageFromScannerStruct.bytImageBuffer);
			Marshal.FreeHGlobal(DataPtr);
		}
	}

	internal class sCcgDecodeResultPtr
	{
		public nint DataPtr { get; private set; } = IntPtr.Zero;
		private sCcgDecodeResult decoderResult;

		public sCcgDecodeResultPtr(int decodeSize)
		{
			this.decoderResult = new sCcgDecodeResult();
			if (decodeSize > 0)
			{
				// One extra zeroed byte is allocated beyond data_length, so the data always ends
				// with a NUL. For example, decodeSize 10 gives an 11-byte buffer with data_length
				// 10.
				decoderResult.data_length = (uint)decodeSize;
				decoderResult.ptrData = Marshal.AllocHGlobal(decodeSize + 1);
				ChameleonNative.RtlZeroMemory(decoderResult.ptrData, decodeSize + 1);
			}

			DataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(sCcgDecodeResult)));
			Marshal.StructureToPtr(decoderResult, DataPtr, true);
		}

		public sCcgDecodeResult AsManaged() => (sCcgDecodeResult)Marshal.PtrToStructure(DataPtr, typeof(sCcgDecodeResult));

		~sCcgDecodeResultPtr()
		{
			Marshal.FreeHGlobal(decoderResult.ptrData);
			Marshal.FreeHGlobal(DataPtr);
		}
	}

	internal class TPointer<T>
	{
		public static int TSize
		{
			get => Marshal.SizeOf(typeof(T));
		}

		public nint DataPtr { get; private set; } = IntPtr.Zero;

		public TPointer(in T value)
		{
			DataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
			// fDeleteOld is false: the memory is freshly allocated and holds no old structure to
			// free.
			Marshal.StructureToPtr(value, DataPtr, false);
		}

		public TPointer()
		{
			DataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
			// The zero fill gives output buffers a known content before native code writes to
			// them.
			ChameleonNative.RtlZeroMemory(DataPtr, Marshal.SizeOf(typeof(T)));
		}

		/// <summary>
		/// This returns a fresh managed copy, so later native writes to DataPtr do not change a
		/// value already read.
		/// </summary>
		public T AsManaged() => (T)Marshal.PtrToStructure(DataPtr, typeof(T));

		~TPointer()
		{
			Marshal.FreeHGlobal(DataPtr);
		}
	}

	internal class TArrayPointer<T>
	{
		public static int TSize
		{
			get => Marshal.SizeOf(typeof(T));
		}

		public int Elements { get; private set; }

		public nint DataPtr { get; private set; } = IntPtr.Zero;

		public TArrayPointer(int elements)
		{
			// The block size is the marshalled element size times the count. For example, 5 uint
			// elements take 4 × 5 = 20 bytes.
			DataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)) * elements);
			ChameleonNative.RtlZeroMemory(DataPtr, Marshal.SizeOf(typeof(T)) * elements);
			Elements = elements;
		}

		~TArrayPointer()
		{
			Marshal.FreeHGlobal(DataPtr);
		}
	}

	internal class BytesArrayPointer : TArrayPointer<Byte>
	{
		public BytesArrayPointer(int elements) : base(elements)
		{
		}

		/// <summary>
		/// The whole array is copied into unmanaged memory of the same length.
		/// </summary>
		public BytesArrayPointer(Byte[] elements) : base(elements.Length)
		{
			Marshal.Copy(elements, 0, DataPtr, elements.Length);
		}
	}
}
