namespace Calrefen.ID
{
    /// <summary>
    /// Handled interfaces for the IDCollect library
    /// </summary>
    public enum CustomInterfaceType
    {
        /// <summary>
        /// Can be used to implement an execution state handler (optional), do not use inside "_ext"
        /// </summary>
        State = 0x1,

        /// <summary>
        /// Provides information about READ and ERROR fields - must be present for comprehensive information, do not use inside "_ext"
        /// </summary>
        Field = 0x2,

        /// <summary>
        /// Provides information about the validation details, optional
        /// </summary>
        Validation = 0x3,

        /// <summary>
        /// Status updates during a perform; no typed proxy for it appears in this code, so it can
        /// only be set through the generic handler.
        /// </summary>
        PerformStatus = 0x4,

        /// <summary>
        /// Provides information about finish status of an perform type, optional, only possible with asynchronous execution
        /// </summary>
        PerformTypeFinished = 0x5,
    }

}
