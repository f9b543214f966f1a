namespace Calrefen.ID
{
    /// <summary>
    /// Rotation information of an IDCard
    /// </summary>
    public enum Rotation
    {
        /// <summary>
        ///     0 Degrees
        /// </summary>
        Rot0 = 0,

        /// <summary>
        ///     90 Degrees
        /// </summary>
        Rot90 = 1,

        /// <summary>
        ///     180 Degrees
        /// </summary>
        Rot180 = 2,
        
        /// <summary>
        ///     270 Degrees
        /// </summary>
        Rot270 = 3,
    }

    /// <summary>
    /// <seealso cref="CustomInterface.ProxyItemPerformStatus"/>
    /// </summary>
    public enum ClassificationState
    {
        /// <summary>
        /// Something went wrong and the classification failed. Maybe the document has been handled badly or must be positioned new.
        /// </summary>
        Failed = 0,
        /// <summary>
        /// Document state pending, just wait.
        /// </summary>
        Pending = 1,
        /// <summary>
        /// Single sided document arrived in field.
        /// </summary>
        SingleSided = 2,
        /// <summary>
        /// Multi sided document arrived in field and it starts with front.
        /// </summary>
        FirstOfTwoSides = 3,
        /// <summary>
        /// Multi sided document where both sides has been read.
        /// </summary>
        DoubleSided = 4,
        NOT_VALID = Failed,
        COMPLETE = DoubleSided,
    }
}
