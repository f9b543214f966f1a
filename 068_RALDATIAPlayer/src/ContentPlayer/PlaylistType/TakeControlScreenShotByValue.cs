/*
 * Converts a set of bound values into a bitmap of a control, caching one result per playlist
 * content control and trigger value. The values are a trigger integer, the control to capture, a
 * fallback used when that control is not visible, the playlist content control whose hash code
 * keys the cache, and optionally a ready bitmap that is returned as it is. A control containing a
 * WpfHwndSource is captured from screen pixels into a temporary JPEG, because its native window is
 * not part of the WPF visual tree; other controls are rendered with RenderTargetBitmap. The cache
 * list and the temp file queue are static and shared by all converter instances, and Clean trims
 * both on a pool thread.
 */
namespace RALDATIA.Player.ContentPlayer.PlaylistType
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using RALDATIA.UI.Common;
    using Screen = System.Windows.Forms.Screen;

    /// <summary>
    /// The take control screen shot converter.
    /// </summary>
    public class TakeControlScreenShotByValue : IMultiValueConverter
    {
        /// <summary>
        /// Limit above which Clean drops the oldest cache entry and deletes the oldest temp file.
        /// </summary>
        private const int QueueSize = 20;

        /// <summary>
        /// JPEG files written by RenderWinHost, oldest first, waiting for deletion.
        /// </summary>
        private static readonly ConcurrentQueue<string> TempFiles = new ConcurrentQueue<string>();

        /// <summary>
        /// Appended in capture order; lookups take the last entry for a key, so older entries for
        /// the same key only wait to be trimmed.
        /// </summary>
        private static readonly List<UniqueConverterData> Previous = new List<UniqueConverterData>();

        /// <summary>
        /// Guards Previous, which is read and appended on the calling thread and trimmed on pool
        /// threads.
        /// </summary>
        private static readonly Lock LockObject = new Lock();

        /// <summary>
        /// The convert.
        /// </summary>
        /// <param name="values">
        /// The values.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return this.Convert(values);
        }

        private BitmapSource Convert(object[] values)
        {
            // A fifth value that is already a bitmap skips capture, caching and cleanup.
            if (values.Length == 5 && values[4] is BitmapSource cached)
            {
                return cached;
            }

            try
            {
                // Cleanup is queued on every call that gets past the check above, including calls
                // that return null below.
                ThreadPool.QueueUserWorkItem(_ => Clean());

                if (values.Length < 4)
                {
                    return null;
                }

                if (!(values[1] is FrameworkElement control))
                {
                    return null;
                }

                // When the first control is collapsed or hidden, values[2] is captured instead.
                if (control.Visibility != Visibility.Visible)
                {
                    control = values[2] as FrameworkElement;
                    if (control == null)
                    {
                        return null;
                    }
                }

                if (!(values[3] is FrameworkElement playlistContentControl))
                {
                    return null;
                }

                var key = playlistContentControl.GetHashCode();
                UniqueConverterData pp;
                using (LockObject.EnterScope())
                {
                    pp = Previous.LastOrDefault(i => i.Key == key);
                }

                // A non-int trigger never captures; it returns whatever is cached for the key, or
                // null.
                if (values[0] is int currentTrigger)
                {
                    // A trigger of -1 returns null without touching the cache.
                    if (currentTrigger == -1)
                    {
                        return null;
                    }

                    // The same trigger as the latest capture for this key returns that image, so
                    // triggers 3, 3, 4 lead to two captures.
                    if (pp?.Info?.TriggerValue == currentTrigger)
                    {
                        return pp.Info.Value;
                    }

                    // The first WpfHwndSource found under the control, if any, decides the capture
                    // method.
                    var winHost = control.GetChildsOfType<HwndControl.WpfHwndSource>().FirstOrDefault();
                    var image = winHost != null ? this.RenderWinHost(control, winHost) : this.RenderControl(control);
                    if (image == null)
                    {
                        // A failed capture keeps showing the previous image for the key.
                        return pp?.Info?.Value;
                    }

                    // Added as a new entry; existing entries for the key are not replaced.
                    pp = new UniqueConverterData { Key = key, Info = new ScreenShotInfo { TriggerValue = currentTrigger, Value = image } };

                    using (LockObject.EnterScope())
                    {
                        Previous.Add(pp);
                    }

                    System.Diagnostics.Debug.WriteLine($"currentTrigger:{currentTrigger}");
                    return pp.Info?.Value;
                }

                return pp?.Info?.Value;
            }
            catch (Exception e)
            {
                // Exceptions only go to debug output, and the converter then returns null.
                System.Diagnostics.Debug.WriteLine("TAKE SCREEN SHOT CONVERTER:" + e.Message);
            }

            return null;
        }

        private BitmapSource RenderWinHost(FrameworkElement playlistContentControl, HwndControl.WpfHwndSource winHost)
        {
            // Checks the explicitly set Width and Height, while the capture size below uses the
            // actual size.
            if (winHost.Width <= 0 || winHost.Height <= 0)
            {
                return null;
            }

            System.Windows.Point screenPos;
            try
            {
                // PointToScreen throws when the control is not connected to a presentation source;
                // that case yields null.
                screenPos = playlistContentControl.PointToScreen(new System.Windows.Point(0, 0));
            }
            catch (Exception)
            {
                return null;
            }

            var dpi = VisualTreeHelper.GetDpi(winHost);
            // The size is scaled to device pixels to match the screen position; for example, 800
            // by 450 at a scale of 1.5 gives 1200 by 675.
            Rect boundInScreen = new Rect(screenPos, new System.Windows.Size(winHost.ActualWidth * dpi.DpiScaleX, winHost.ActualHeight * dpi.DpiScaleY));

            var xSreenLoc = (int)screenPos.X;
            var ySreenLoc = (int)screenPos.Y;

            Bitmap bmp = new Bitmap((int)boundInScreen.Width, (int)boundInScreen.Height);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.CopyFromScreen(xSreenLoc, ySreenLoc, 0, 0, new System.Drawing.Size((int)boundInScreen.Width, (int)boundInScreen.Height), CopyPixelOperation.SourceCopy);
            }

            // Each capture writes a new randomly named file in the temp folder and queues it so
            // Clean can delete it once more than twenty files are queued.
            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            TempFiles.Enqueue(fileName);
            var encoderParameters = new EncoderParameters(1)
            {
                Param =
                {
                    [0] = new EncoderParameter(Encoder.Quality, 90L)
                }
            };

            // Saved as JPEG at quality 90.
            bmp.Save(fileName, GetEncoder(ImageFormat.Jpeg), encoderParameters);

            var result = new BitmapImage(new Uri(fileName));
            // The GDI bitmap is disposed once saved; the returned image refers to the file.
            bmp.Dispose();
            return result;
        }

        private BitmapSource RenderControl(FrameworkElement control)
        {
            // Descendant bounds cover everything drawn by the control's children; empty or
            // non-positive bounds yield null.
            var bounds = VisualTreeHelper.GetDescendantBounds(control);
            if ((bounds.IsEmpty || bounds.Width <= 0 || bounds.Height <= 0))
            {
                return null;
            }

            const int DpiX = 96;
            const int DpiY = 96;
            // At 96 DPI the pixel size equals the size in device-independent units, so bounds of
            // 640 by 360 give a 640 by 360 bitmap.
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)(bounds.Width * DpiX / 96),
                                                            (int)(bounds.Height * DpiY / 96), DpiX, DpiY, PixelFormats.Pbgra32);

            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext dc = drawingVisual.RenderOpen())
            {
                // Drawing through a VisualBrush renders the control into a rectangle placed at the
                // origin.
                VisualBrush vb = new VisualBrush(control);
                dc.DrawRectangle(vb, null, new Rect(new System.Windows.Point(), bounds.Size));
            }

            rtb.Render(drawingVisual);
            return rtb;
        }

        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            // Matches a codec by the format's GUID and returns null when none matches.
            var codecs = ImageCodecInfo.GetImageDecoders();

            foreach (var codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }

            return null;
        }

        private static void Clean()
        {
            using (LockObject.EnterScope())
            {
                // At most one entry is removed per call, so 22 entries become 21 and the list
                // shrinks back only as further calls arrive.
                if (Previous.Count > QueueSize)
                {
                    Previous.RemoveAt(0);
                }
            }

            // The count is read outside the lock, and at most one file is deleted per call.
            if (TempFiles.Count > QueueSize)
            {
                string path = string.Empty;
                try
                {
                    var result = TempFiles.TryDequeue(out path);

                    if (result)
                    {
                        File.Delete(path);
                    }
                }
                catch (Exception)
                {
                    // A file that could not be deleted goes back to the end of the queue and is
                    // tried again on a later call.
                    TempFiles.Enqueue(path);
                }
            }
        }

        /// <summary>
        /// The convert back.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetTypes">
        /// The target types.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// </exception>
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter works in one direction only.
            throw new NotSupportedException();
        }
    }
}
