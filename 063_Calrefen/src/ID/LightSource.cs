namespace Calrefen.ID
{
    /// <summary>
    /// Lighting type of the image
    /// </summary>
    public enum LightSource
    {
        /// <summary>
        /// Unknown, if image was generated not with light
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Infrared light
        /// </summary>
        Infrared = 0,

        /// <summary>
        /// Visible light
        /// </summary>
        Visible = 1,

        /// <summary>
        /// Ultraviolet light (dark room)
        /// </summary>
        Ultraviolet = 2,

        INFRARED = Infrared,
        VISIBLE = Visible,
        ULTRAVIOLET = Ultraviolet,
    }
}
