/*
 * Moves images between System.Drawing and a native image object. Each constructor first creates an
 * empty native image and then imports data. Image and file inputs are encoded to BMP bytes and
 * imported as an encoded file, while the raw overload sends pixels with channel count, width and
 * height. GetImage goes the other way: it reads Size, Width, Height and resolution from the native
 * properties and rebuilds a bitmap from the raw buffer. Classify and PerformMRZ run native
 * recognition on the stored image and return the resulting state.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;


namespace Calrefen.ID
{
    public class ImageData : Map
    {
        public ImageData()
            : base(IDNativeGenerated.IDCreateImage(), false)
        {
        }

        /// <summary>
        /// Chained to the parameterless constructor so the native image exists before the import.
        /// </summary>
        public ImageData(Image img) : this()
        {
            SetImageData(img);
        }

        public ImageData(byte[] imgData) : this()
        {
            SetImageData(imgData);
        }

        public ImageData(byte[] imgData, int channels, int width, int height) : this()
        {
            SetImageData(imgData, channels, width, height);
        }

        public ImageData(string imgpath) : this()
        {
            // Loaded through GDI+, then re-encoded as BMP by SetImageData.
            Image img = Image.FromFile(imgpath);
            SetImageData(img);
        } 

        public void SetImageData(Image img)
        {
			byte[] imgData = ImageToByte(img);
            SetImageData(imgData);
        }

        /// <summary>
        /// Null data throws a NullReferenceException at imgData.Length before any native call.
        /// </summary>
        public void SetImageData(byte[] imgData)
        {
            Helper.Assert(IDNativeGenerated.IDImageDataImport(Handle,imgData, imgData.Length));
        }

        public void SetImageData(byte[] imgData, int channels, int width, int height)
        {
            // The full buffer length is passed alongside the layout values.
            Helper.Assert(IDNativeGenerated.IDImageDataSet(Handle, imgData, imgData.Length,channels, width, height));
        }

        public Image GetImage()
        {
            // Missing dimensions read as 0.
            int width = GetPropertyInt("Width", 0);
            int height = GetPropertyInt("Height", 0);

            var bmp = Tools.RawToBitmap(GetRawImage(), width, height);

            int? ppmH = GetPropertyInt("PixelPerMeterHorizontal");
            int? ppmV = GetPropertyInt("PixelPerMeterVertical");

            // Resolution is applied only when both values exist. Otherwise the bitmap keeps its
            // default.
            if (ppmH.HasValue && ppmV.HasValue)
            {
                // Converts pixels per meter to dots per inch: dividing by 1000 gives pixels per
                // millimeter, and multiplying by 25.4 gives pixels per inch. For example, 11811
                // ppm gives 11.811 × 25.4, about 300 dpi.
                bmp.SetResolution(ppmH.Value / 1000f * 25.4f, ppmV.Value / 1000f * 25.4f);
            }            

            return bmp;
        }

        public byte[] GetRawImage()
        {
            // Returns null, not an empty array, when the image has no Size property.
            int? imgSize = GetPropertyInt("Size");
            if (!imgSize.HasValue)
            {
                return null;
            }

            // The buffer is sized exactly to Size and filled by the native copy.
            byte[] img = new byte[imgSize.Value];
            Helper.Assert(IDNativeGenerated.IDImageDataGet(this.Handle, img, imgSize.Value));

            return img;
        }		
		
        private static byte[] ImageToByte(Image img)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // BMP keeps the pixels uncompressed. ToArray copies the bytes out before the
                // stream is disposed.
                img.Save(ms, ImageFormat.Bmp);
                return ms.ToArray();
            }
        }

        private Image ByteToImage(byte[] imgData)
        {
            // The stream is left open because Image.FromStream needs it for the image's lifetime.
            MemoryStream ms = new MemoryStream(imgData, 0, imgData.Length);
            ms.Position = 0;

            Image returnImage = Image.FromStream(ms, true);
            return returnImage;
        }

        private int getChannels(PixelFormat p)
        {
            switch (p)
            {
                case PixelFormat.Format32bppArgb:
                    return 3;
                case PixelFormat.Format8bppIndexed:
                    return 1;
                case PixelFormat.Format32bppPArgb:
                    return 3;
                case PixelFormat.Format24bppRgb:
                    return 2;
                // Any pixel format not listed maps to 0.
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Size of raw image data in byte.
        /// </summary>
        public int Size
        {
            get
            {
                return GetPropertyInt("Size", 0);
            }
        }

        /// <summary>
        /// Width of image in pixel.
        /// </summary>
        public int Width
        {
            get
            {
                return GetPropertyInt("Width", 0);
            }
        }

        /// <summary>
        /// Height of image in pixel.
        /// </summary>
        public int Height
        {
            get
            {
                return GetPropertyInt("Height", 0);
            }
        }

        /// <summary>
        /// Number of channels, or bytes per pixel.
        /// </summary>
        public int Channels
        {
            get
            {
                return GetPropertyInt("Channels", 0);
            }
        }

        /// <summary>
        /// Pixel-per-meter (ppm).
        /// </summary>
        public int PixelPerMeterHorizontal
        {
            get
            {
                return GetPropertyInt("PixelPerMeterHorizontal", 0);
            }
            set
            {
                SetProperty("PixelPerMeterHorizontal", value);
            }
        }

        /// <summary>
        /// Pixel-per-meter (ppm).
        /// </summary>
        public int PixelPerMeterVertical
        {
            get
            {
                return GetPropertyInt("PixelPerMeterVertical", 0);
            }
            set
            {
                SetProperty("PixelPerMeterVertical", value);
            }
        }

        /// <summary>
        /// PNG storage compression level.
        /// </summary>
        public int PngCompression
        {
            get
            {
                return GetPropertyInt("PngCompression", 0);
            }
            set
            {
                SetProperty("PngCompression", value);
            }
        }

        /// <summary>
        /// JPEG storage quality level.
        /// </summary>
        public int JpegQuality
        {
            get
            {
                return GetPropertyInt("JpegQuality", 0);
            }
            set
            {
                SetProperty("JpegQuality", value);
            }
        }

        /// <summary>
        /// Performs identification inside image.
        /// </summary>
        public ClassificationState Classify()
        {
            // Pending is the initial value passed by reference to the native call, which may
            // overwrite it. PerformMRZ below uses the same pattern.
            ClassificationState state = ClassificationState.Pending;
            Helper.Assert(IDNativeGenerated.IDImageClassify(Handle, ref state));

            return state;
        }

        /// <summary>
        /// Performs recognition of Machine Readable Zone (MRZ) inside image.
        /// </summary>
        public ClassificationState PerformMRZ()
        {
            ClassificationState state = ClassificationState.Pending;
            Helper.Assert(IDNativeGenerated.IDImagePerformMRZ(Handle, ref state));

            return state;
        }
    }
}
