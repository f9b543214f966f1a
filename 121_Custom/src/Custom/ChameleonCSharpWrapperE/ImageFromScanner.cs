/*
 * Copies one scanned image out of native memory into a managed byte array and casts the image
 * metadata to the library's enums. ScannerImages holds two of these results, as SideA and SideB.
 */
using Custom.ChameleonCSharpWrapperE.Internal;
using System.Runtime.InteropServices;

namespace Custom.ChameleonCSharpWrapperE
{

    public class ImageFromScanner : BaseChameleonInputOutput<ImageFromScannerStruct>
    {
        public byte[] ImageBuffer { get; private set; }
        /// <summary>
        /// Derived from the managed array, so it is 0 before any fill, when ImageBuffer is still
        /// null. After a fill it equals dwImageBufferSize.
        /// </summary>
        public uint BufferSize => (uint)(ImageBuffer == null ? 0 : ImageBuffer.Length);
        public uint ImageWidth { get; private set; }
        public uint ImageHeight { get; private set; }
        public ImageColorDepthType ImageDepth { get; private set; }
        public ImageFileFormat Format { get; private set; }
        public ScanSide Side { get; private set; }
        public ImageResolution Resolution { get; private set; }

        internal override void FillWithStructEquivalent(in ImageFromScannerStruct structEquivalent)
        {
            // Only a positive size triggers a copy. Marshal.Copy reads exactly dwImageBufferSize
            // bytes starting at bytImageBuffer, so the native buffer must hold at least that many
            // bytes when this runs.
            if (structEquivalent.dwImageBufferSize > 0)
            {
                ImageBuffer = new byte[structEquivalent.dwImageBufferSize];
                Marshal.Copy(structEquivalent.bytImageBuffer, ImageBuffer, 0, ImageBuffer.Length);
            }
            else
            {
                // A size of 0 gives an empty array rather than null, so ImageBuffer is non-null
                // after every fill.
                ImageBuffer = new byte[0];
            }
            ImageWidth = structEquivalent.dwImageWidth;
            ImageHeight = structEquivalent.dwImageHeight;
            // The casts are unchecked, so a native code with no matching member is kept and prints
            // as its number.
            ImageDepth = (ImageColorDepthType)structEquivalent.imageDepth;
            Format = (ImageFileFormat)structEquivalent.imageFormat;
            Side = (ScanSide)structEquivalent.nScanSide;
            Resolution = (ImageResolution)structEquivalent.imageResolution;
        }

        public override string ToString()
        {
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine($"BufferSize = {BufferSize}");
            stringBuilder.AppendLine($"ImageWidth = {ImageWidth}");
            stringBuilder.AppendLine($"ImageHeight = {ImageHeight}");
            stringBuilder.AppendLine($"ImageDepth = {ImageDepth}");
            stringBuilder.AppendLine($"Format = {Format}");
            stringBuilder.AppendLine($"Side = {Side}");
            stringBuilder.AppendLine($"Resolution = {Resolution}");

            return stringBuilder.ToString();
        }
    }
    /// <summary>
    /// A plain holder with public fields. The constructor stores the two references as passed,
    /// including null.
    /// </summary>
    public class ScannerImages
    {
        public ImageFromScanner SideA;
        public ImageFromScanner SideB;

        public ScannerImages(ImageFromScanner sideA, ImageFromScanner sideB)
        {
            this.SideA = sideA;
            this.SideB = sideB;
        }
    }
}
