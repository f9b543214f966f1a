/*
 * Loads an image file named by a string into a BitmapImage. A non-string, an empty path or a
 * missing file gives DependencyProperty.UnsetValue, so the binding falls back. Converting back
 * does nothing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace RALDATIA.Player.Converters
{
    public class StringToImageConverter : IValueConverter
    {
        #region Методы IValueConverter

        public object Convert(object value, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string filePath && !string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                MemoryStream ms;
                // The file is copied into memory and closed at once, so the image does not keep
                // the file open.
                using (var fs = File.OpenRead(filePath))
                {
                    ms = new MemoryStream();
                    fs.CopyTo(ms);
                }

                // CopyTo leaves the stream at its end; without rewinding, the bitmap would read no
                // data.
                ms.Seek(0, SeekOrigin.Begin);

                var bitmap = new BitmapImage();

                bitmap.BeginInit();
                // OnLoad decodes the whole image during EndInit, so the bitmap does not depend on
                // the stream afterwards.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = ms;
                bitmap.EndInit();
                return bitmap;
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion
    }
}
