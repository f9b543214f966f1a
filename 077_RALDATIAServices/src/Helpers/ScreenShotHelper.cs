/*
 * Captures the whole virtual desktop across all monitors into a WPF BitmapSource, optionally
 * scaled down, and writes images as JPEG. One of these is a fixed last-screenshot file that can be
 * read back as a stream. CopyScreen takes its capture area from GetScreenSize and uses
 * ConvertToBitmapSource to cross from GDI+ to WPF, with the intermediate GDI bitmap handle freed
 * through SafeHBitmapHandle.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Microsoft.Win32.SafeHandles;

namespace RALDATIA.Services.Helpers
{
    public class ScreenShotHelper
    {
        private const string LastScreenshotFileName = "LastScreenshot.jpg";

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Bounding box of all monitors, which can start at negative coordinates: a 1920x1080
        /// monitor at X=-1920 beside a primary at X=0 gives minX -1920, maxX 1920 and a width of
        /// 3840.
        /// </summary>
        public static System.Drawing.Size GetScreenSize()
        {
            int minX = System.Windows.Forms.Screen.AllScreens.Min(screen => screen.Bounds.X);
            int minY = System.Windows.Forms.Screen.AllScreens.Min(screen => screen.Bounds.Y);
            int maxX = System.Windows.Forms.Screen.AllScreens.Max(screen => screen.Bounds.X + screen.Bounds.Width);
            int maxY = System.Windows.Forms.Screen.AllScreens.Max(screen => screen.Bounds.Y + screen.Bounds.Height);

            int width = maxX - minX;
            int height = maxY - minY;
            return new System.Drawing.Size(width, height);
        }

        public static BitmapSource CopyScreen(bool resize)
        {
            int minX = System.Windows.Forms.Screen.AllScreens.Min(screen => screen.Bounds.X);
            int minY = System.Windows.Forms.Screen.AllScreens.Min(screen => screen.Bounds.Y);
            var screenShotSize = GetScreenSize();

            using (Bitmap bmp = new Bitmap(screenShotSize.Width, screenShotSize.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // Copy screen capture into bitmap
                    g.CopyFromScreen(minX, minY, 0, 0, screenShotSize);
                    if (!resize)
                    {
                        // Convert this Bitmap to a BitmapSource
                        return ConvertToBitmapSource(bmp);
                    }
                    
                    // Scales so the longer side becomes 500 pixels and keeps the aspect ratio. A
                    // 3840x1080 capture gives ratio 7.68 and a 500x140 image, the height truncated
                    // from 140.6. Smaller captures are enlarged the same way: 400x300 becomes
                    // 500x375.
                    int serverImageWidth = 500;
                    double ratio = screenShotSize.Width > screenShotSize.Height ? (double)screenShotSize.Width / serverImageWidth : (double)screenShotSize.Height/serverImageWidth;
                    using (var newImage = new Bitmap(bmp,(int)(screenShotSize.Width / ratio), (int)(screenShotSize.Height / ratio)))
                    {
                        // Convert this Bitmap to a BitmapSource
                        return ConvertToBitmapSource(newImage);
                    }
                }
            }
        }

        /// <summary>
        /// The GDI bitmap from GetHbitmap is wrapped so that DeleteObject releases its handle when
        /// the using block ends, after the BitmapSource has been created from it.
        /// </summary>
        private static BitmapSource ConvertToBitmapSource(Bitmap bmp)
        {
            // Convert this Bitmap to an HBitmap
            using (SafeHBitmapHandle hBitmap = new SafeHBitmapHandle(bmp.GetHbitmap(), true))
            {
                // Return a System.Windows.Media.BitmapSource produced from an HBitmap.
                return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap.DangerousGetHandle(),
                    IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
        }

        // Standard HBitmap wrapper, required because Bitmap.GetHbitmap() returns an HBitmap
        private class SafeHBitmapHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            [System.Security.SecurityCritical]
            public SafeHBitmapHandle(IntPtr preexistingHandle, bool ownsHandle) : base(ownsHandle)
            {
                base.SetHandle(preexistingHandle);
            }

            /// <summary>
            /// Called by the SafeHandle base when the handle is released; returns whether gdi32
            /// freed the object.
            /// </summary>
            protected override bool ReleaseHandle()
            {
                return DeleteObject(handle);
            }
        }

        /// <summary>
        /// Writes a single-frame JPEG to the stream; the WPF encoder accepts a qualityLevel from 1
        /// to 100.
        /// </summary>
        public static void SaveImageToStream(Stream stream, BitmapSource image, int qualityLevel)
        {
            var encoder = new JpegBitmapEncoder
            {
                QualityLevel = qualityLevel
            };

            encoder.Frames.Add(BitmapFrame.Create(image));
            encoder.Save(stream);
        }

        public static void SaveLastScreenshot(BitmapSource image)
        {
            // The relative name resolves against the process's current directory, and
            // FileMode.Create overwrites the previous screenshot.
            using (var fileStream = new FileStream(LastScreenshotFileName, FileMode.Create))
            {
                SaveImageToStream(fileStream, image, 85);
            }
        }

        /// <summary>
        /// Returns null when no screenshot has been saved yet. Otherwise the caller must dispose
        /// the stream; File.Open with only a FileMode opens it read-write without sharing, so
        /// SaveLastScreenshot cannot recreate the file until the stream is closed.
        /// </summary>
        public static Stream? GetLastScreenshotStream()
        {
            if (System.IO.File.Exists(LastScreenshotFileName))
            {
                return System.IO.File.Open(LastScreenshotFileName, FileMode.Open);
            }

            return null;
        }
    }
}
