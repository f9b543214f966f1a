/*
 * Static helpers that convert between native data and .NET types. They turn a zero-terminated
 * ASCII buffer into a string, convert tightly packed RGB or 8-bit gray pixel arrays to and from
 * 24-bit GDI+ bitmaps, and encode PNG. The raw arrays have no row padding and store red first.
 * GDI+ rows are padded to Stride and stored blue first, so every conversion copies row by row and
 * swaps the channel order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.IO;

namespace Calrefen.ID {
	public class Tools {

		public static string CstrToString(byte[] data) {
			Encoding Ascii = Encoding.ASCII;
			// Decodes up to the first zero byte, or the whole array when there is none; e.g. {65,
			// 66, 0, 67} gives "AB".
			int nIndex = Array.FindIndex(data, 0, (p) => p == 0);

			if (nIndex >= 0)
				return Ascii.GetString(data, 0, nIndex);

			return Ascii.GetString(data);
		}

		public static List<LightSource> LightSources = new List<LightSource>() { LightSource.Infrared, LightSource.Visible, LightSource.Ultraviolet };

		#region Rawdata Conversion

		public static unsafe byte[] BitmapToRaw(Bitmap bmp) {
			// Locking as Format24bppRgb makes GDI+ supply three bytes per pixel whatever the
			// bitmap's own format.
			BitmapData data = bmp.LockBits(new Rectangle(new Point(), bmp.Size), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
			byte[] result = new byte[bmp.Width * bmp.Height * 3];

			fixed (byte* ptr = result) {
				for (int y = 0; y < bmp.Height; y++) {
					// Rows step by Stride in the locked data but by Width*3 in the result; for a
					// 3-pixel-wide image Stride is 12 while each output row takes 9 bytes.
					byte* scan0 = (byte*)data.Scan0 + y * data.Stride;
					byte* rgb = ptr + y * bmp.Width * 3;
					byte* end = rgb + bmp.Width * 3;
					while (rgb < end) {
						// GDI+ holds each pixel as blue, green, red, so the bytes are reversed
						// into red, green, blue order.
						rgb[2] = scan0[0];
						rgb[1] = scan0[1];
						rgb[0] = scan0[2];
						rgb += 3;
						scan0 += 3;
					}
				}
			}

			bmp.UnlockBits(data);

			return result;
		}

		/// <summary>
		/// Expects rawData to hold width*height*3 bytes in red, green, blue order, row after row
		/// with no padding.
		/// </summary>
		public static unsafe Bitmap RawToBitmap(byte[] rawData, int width, int height) {
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
			byte* scan0 = (byte*)data.Scan0;
			for (int y = 0; y < height; y++) {
				scan0 = (byte*)data.Scan0 + data.Stride * y;
				for (int x = 0; x < width; x++) {
					// Pixel (x, y) sits at (y*width + x)*3 in the packed array; its red byte goes
					// to offset +2 of the GDI+ pixel.
					scan0[x * 3 + 2] = rawData[(y * width + x) * 3 + 0];
					scan0[x * 3 + 1] = rawData[(y * width + x) * 3 + 1];
					scan0[x * 3 + 0] = rawData[(y * width + x) * 3 + 2];
				}
			}
			bitmap.UnlockBits(data);
			return bitmap;
		}

		public static unsafe Bitmap Raw8BitToBitmap(byte[] rawData, int width, int height) {
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
			byte* scan0 = (byte*)data.Scan0;
			for (int y = 0; y < height; y++) {
				scan0 = (byte*)data.Scan0 + data.Stride * y;
				for (int x = 0; x < width; x++) {
					// One gray byte per pixel, copied into all three channels.
					byte pixel = rawData[y * width + x];
					scan0[x * 3 + 2] = pixel;
					scan0[x * 3 + 1] = pixel;
					scan0[x * 3 + 0] = pixel;
				}
			}
			bitmap.UnlockBits(data);
			return bitmap;
		}
		
		public static byte[] BitmapToPng(Bitmap bmp) {
			// Returns null for a null bitmap, and also when GDI+ raises an ExternalException while
			// encoding.
			if (bmp == null)
				return null;

			try {
				using (MemoryStream ms = new MemoryStream()) {
					bmp.Save(ms, ImageFormat.Png);
					return ms.ToArray();
				}
			} catch (ExternalException e) {
				e.GetBaseException();
			}

			return null;
		}
		#endregion
	}
}
