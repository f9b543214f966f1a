namespace Calrefen.ID
{
    /// <summary>
    /// The result of a validation
    /// </summary>
    public enum ValidationResult
    {
        /// <summary>
        /// Unknown reason, returns always failure.
        /// </summary>
        Unknown = 0,
        
        /// <summary>
        /// validation passed
        /// </summary>
        Passed = 1,

        /// <summary>
        /// validation returned "lower quality", but not failed.
        /// </summary>
        Warning = 2,

        /// <summary>
        /// validation failed.
        /// </summary>
        Failed = 3,

        NotChecked = Unknown,
    }
}
