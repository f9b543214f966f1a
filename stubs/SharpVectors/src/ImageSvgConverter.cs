// Stand-in for the SharpVectors package (not served here): SVG file to image file conversion.
// Plain stand-in: the image written is a blank 1x1 PNG, the SVG is not rendered.
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SharpVectors.Renderers.Wpf;

namespace SharpVectors.Renderers.Wpf
{
    public class WpfDrawingSettings
    {
        public bool IncludeRuntime { get; set; }

        public bool TextAsGeometry { get; set; }
    }
}

namespace SharpVectors.Converters
{
    public enum ImageEncoderType
    {
        BmpBitmap,
        GifBitmap,
        JpegBitmap,
        PngBitmap,
        TiffBitmap,
        WmpBitmap
    }

    public class ImageSvgConverter
    {
        public ImageSvgConverter(WpfDrawingSettings settings)
        {
            Settings = settings;
        }

        public WpfDrawingSettings Settings { get; }

        public ImageEncoderType EncoderType { get; set; } = ImageEncoderType.PngBitmap;

        public bool Convert(string svgFileName, string imageFileName)
        {
            if (!File.Exists(svgFileName))
            {
                throw new FileNotFoundException("SVG file not found.", svgFileName);
            }

            var image = BitmapSource.Create(1, 1, 96, 96, PixelFormats.Bgra32, null, new byte[4], 4);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using var stream = File.Create(imageFileName);
            encoder.Save(stream);
            return true;
        }
    }
}
