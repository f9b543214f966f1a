namespace Calrefen.ID
{
    /// <summary>
    /// Geometry of an IDCard Side, backside and frontside, see <see cref="IDUtility"/>
    /// </summary>
    public enum DocPage
    {
        /// <summary>
        /// Inner Part of ID Card, see <see cref="IDUtility"/>
        /// </summary>
        Front = 0,

        /// <summary>
        /// Outer Part of ID Card, see <see cref="IDUtility"/>
        /// </summary>
        Back = 1,

        /// <summary>
        /// Combination of frontpage and backpage, see <see cref="IDUtility"/>
        /// </summary>
        Both = 2,

        /// <summary>
        /// Unknown State, see <see cref="IDUtility"/>
        /// </summary>
        Unknown = 3,
    }

    /// <summary>
    /// Kept only for compatibility; values match DocPage one to one so casts between them keep
    /// meaning.
    /// </summary>
    [System.Obsolete("DocSide ist deprecated, please use DocPage instead.")]
    public enum DocSide
    {
        Front = 0,
        Back = 1,
        Both = 2,
        Unknown = 3,
    }
}
