/*
 * Manages unmanaged buffers for native calls. Each wrapper allocates with AllocHGlobal in its
 * constructor, exposes the address as DataPtr and reads the contents back through AsManaged, and
 * it frees the memory only in its finalizer. The caller must keep the wrapper object reachable,
 * for instance with GC.KeepAlive, for as long as native code may use DataPtr. Strings travel as
 * UTF-8 with a trailing NUL byte, and structs and arrays are sized with Marshal.SizeOf.
 */
using Custom.ChameleonCSharpWrapperE.Native;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Custom.ChameleonCSharpWrapperE.Internal
{
    /// <summary>
    /// Static class to wrap multiple processes
    /// </summary>
    internal static class TypeUtils
    {
        /// <summary>
        /// Reads stringSize + 1 bytes, so the buffer must be at least that long, as StringPointer
        /// allocates. All bytes are decoded as UTF-8 and only trailing NULs are trimmed, so a NUL
        /// in the middle keeps what follows it: "ab\0c\0\0" yields "ab\0c".
        /// </summary>
        internal static string PointerToString(IntPtr stringPointer, ulong stringSize)
        {
            byte[] strMyString = new byte[stringSize + 1];
            Marshal.Copy(stringPointer, strMyString, 0, strMyString.Length);
            return Encoding.UTF8.GetString(strMyString).TrimEnd('\0');
        }

        /// <summary>
        /// Marshals value into a temporary buffer and passes target, that buffer and TSize to
        /// CopyMemory; KeepAlive stops the temporary from being finalized before the copy returns.
        /// </summary>
        internal static void CopyTToPointer<T>(IntPtr target, T value)
        {
            TPointer<T> pointerT = new TPointer<T>(value);
            ChameleonNative.CopyMemory(target, pointerT.DataPtr, (uint)TPointer<T>.TSize);
            GC.KeepAlive(pointerT);
        }

        internal class StringPointer
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private System.IntPtr dataPtr;

            public ulong Length { get; private set; }
            public IntPtr DataPtr { get => dataPtr; private set => dataPtr = value; }

            /// <summary>
            /// A zeroed output buffer of stringSize + 1 bytes, as PointerToString reads one byte
            /// past Length.
            /// </summary>
            public StringPointer(ulong stringSize)
            {
                Length = stringSize;
                DataPtr = Marshal.AllocHGlobal((int)stringSize + 1);
                ChameleonNative.RtlZeroMemory(DataPtr, (int)stringSize + 1);
            }

            /// <summary>
            /// The value as a NUL-terminated UTF-8 string; Length counts the bytes without the NUL.
            /// </summary>
            public StringPointer(string value)
            {
                // A null value is sent as an empty string, which is a single NUL byte.
                var bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
                Length = (ulong)bytes.Length;
                DataPtr = Marshal.AllocHGlobal(bytes.Length + 1);
                Marshal.Copy(bytes, 0, DataPtr, bytes.Length);
                Marshal.WriteByte(DataPtr, bytes.Length, 0);
            }

            public string AsManagedString() => PointerToString(DataPtr, Length);

            /// <summary>
            /// The buffer is released only here, when the garbage collector finalizes the wrapper.
            /// </summary>
            ~StringPointer()
            {
                Marshal.FreeHGlobal(DataPtr);
            }
        }

        /// <summary>
        /// Holds two allocations. One is the image buffer, whose address goes in bytImageBuffer and
        /// its size in dwImageBufferSize; the other is the struct itself, copied into DataPtr. With
        /// imageSize of 0 or less, no image buffer is allocated and the size stays 0.
        /// </summary>
        internal class ImageFromScannerStructPointer
        {
            public IntPtr DataPtr { get; private set; } = IntPtr.Zero;
            private ImageFromScannerStruct imageFromScannerStruct;

            public ImageFromScannerStructPointer(int imageSize)
            {
                imageFromScannerStruct = new ImageFromScannerStruct();
                if (imageSize > 0)
                {
                    imageFromScannerStruct.dwImageBufferSize = (uint)imageSize;
                    imageFromScannerStruct.bytImageBuffer = Marshal.AllocHGlobal(imageSize);
                    ChameleonNative.RtlZeroMemory(imageFromScannerStruct.bytImageBuffer, imageSize);
                }

                DataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ImageFromScannerStruct)));
                Marshal.StructureToPtr<ImageFromScannerStruct>(imageFromScannerStruct, DataPtr, true);
            }

            /// <summary>
            /// Returns a new copy of the struct on each call, while the image bytes stay in
            /// unmanaged memory and must be copied out before the wrapper is finalized.
            /// </summary>
            public ImageFromScannerStruct AsManaged() => (ImageFromScannerStruct)Marshal.PtrToStructure(DataPtr, typeof(ImageFromScannerStruct));

            /// <summary>
            /// Frees the image buffer at the address kept in the managed copy made at construction,
            /// not any address read back through AsManaged.
            /// </summary>
            ~ImageFromScannerStructPointer()
            {
                Marshal.FreeHGlobal(imageFromScannerStruct.bytImageBuffer);
                Marshal.FreeHGlobal(DataPtr);
            }
        }

        /// <summary>
        /// Works like ImageFromScannerStructPointer, but the data buffer gets one byte more than
        /// data_length; decodeSize 10 allocates 11 bytes, leaving room for a terminating NUL.
        /// </summary>
        internal class sCcgDecodeResultPtr
        {
            public IntPtr DataPtr { get; private set; } = IntPtr.Zero;
            private sCcgDecodeResult decoderResult;

            public sCcgDecodeResultPtr(int decodeSize)
            {
                decoderResult = new sCcgDecodeResult();
                if (decodeSize > 0)
                {
                    decoderResult.data_length = (uint)decodeSize;
                    decoderResult.ptrData = Marshal.AllocHGlobal(decodeSize + 1);
                    ChameleonNative.RtlZeroMemory(decoderResult.ptrData, decodeSize + 1);
                }

                DataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(sCcgDecodeResult)));
                Marshal.StructureToPtr<sCcgDecodeResult>(decoderResult, DataPtr, true);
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
            public IntPtr DataPtr
            {
                get;
                private set;
            } = IntPtr.Zero;

            /// <summary>
            /// Marshal.SizeOf gives the marshaled size, which can differ from the managed size of
            /// T.
            /// </summary>
            public static int TSize => Marshal.SizeOf(typeof(T));

            /// <summary>
            /// fDeleteOld is false because the newly allocated block holds no earlier struct whose
            /// fields would need freeing.
            /// </summary>
            public TPointer(in T value)
            {
                DataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
                Marshal.StructureToPtr<T>(value, DataPtr, false);
            }

            /// <summary>
            /// Output buffer: it goes through RtlZeroMemory before native code fills it.
            /// </summary>
            public TPointer()
            {
                DataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
                ChameleonNative.RtlZeroMemory(DataPtr, Marshal.SizeOf(typeof(T)));
            }

            public T AsManaged() => (T)Marshal.PtrToStructure(DataPtr, typeof(T));

            ~TPointer()
            {
                Marshal.FreeHGlobal(DataPtr);
            }
        }

        internal class TArrayPointer<T>
        {
            public IntPtr DataPtr
            {
                get;
                private set;
            } = IntPtr.Zero;

            public int Elements { get; private set; }

            public static int TSize => Marshal.SizeOf(typeof(T));

            /// <summary>
            /// The block is element size times count, with no gaps between elements.
            /// </summary>
            public TArrayPointer(int elements)
            {
                DataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)) * elements);
                ChameleonNative.RtlZeroMemory(DataPtr, Marshal.SizeOf(typeof(T)) * elements);
                Elements = elements;
            }

            /// <summary>
            /// Element i is read at DataPtr + i × TSize; for a 12-byte struct, element 2 starts at
            /// offset 24.
            /// </summary>
            public T[] AsManaged()
            {
                var result = new T[Elements];
                for (int i = 0; i < Elements; i++)
                {
                    result[i] = (T)Marshal.PtrToStructure(DataPtr + i * TSize, typeof(T));
                }
                return result;
            }

            ~TArrayPointer()
            {
                Marshal.FreeHGlobal(DataPtr);
            }
        }

        internal class BytesArrayPointer : TArrayPointer<byte>
        {
            public BytesArrayPointer(int elements) : base(elements)
            { }

            /// <summary>
            /// Copies the whole array into the buffer; a null array throws already at
            /// elements.Length in the base constructor call.
            /// </summary>
            public BytesArrayPointer(byte[] elements) : base(elements.Length)
            {
                Marshal.Copy(elements, 0, DataPtr, elements.Length);
            }
        }
    }
}
