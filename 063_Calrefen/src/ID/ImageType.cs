namespace Calrefen.ID
{
    /// <summary>
    /// Image Type of image
    /// </summary>
    public enum ImageType
    {
        /// <summary>
        /// Format of image is unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Format of image is PNG
        /// </summary>
        Png = 1,

        /// <summary>
        /// Format of image is BMP
        /// </summary>
        Bmp = 2,
    
        /// <summary>
        /// Format of image is JPEG
        /// </summary>
        Jpeg = 3
    }
}
